/*
 * Plays a scene's tutorial as a queue of prefab names, showing one prefab at a time under
 * tutorialParent. StartTutorial pauses the game, disables every child BoxCollider, fills the queue
 * from the list for Level01 or Level21 and shows the first step. Each time the first touch ends,
 * the tutorial advances one step. When the queue is empty, Finished removes the last step,
 * unpauses the game and re-enables the colliders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour
{
    public GameObject tutorialParent;
    private Queue<string> tutorialSequence = new Queue<string>();
    public List<string> level01Sequence;
    public List<string> level21Sequence;
    private bool isPlayTutorial;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlayTutorial)
        {
            // Only the first touch is checked, so each lift of that finger advances exactly one
            // step.
            if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
            {
                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    PlayNextTutorial();
                }
            }
        }
    }

    void PlayNextTutorial()
    {
        if (tutorialSequence.Count > 0)
        {
            // Clears the previous step's objects before adding the next one; Destroy takes effect
            // at the end of the frame.
            foreach (Transform t in tutorialParent.transform)
            {
                Destroy(t.gameObject);
            }

            string tempTutorialName = tutorialSequence.Dequeue();

            // The prefab is loaded from Const.TutorialProfabPath plus the queued name, then placed
            // at the parent's origin with unit scale.
            GameObject tempTutorialObject = (GameObject)Instantiate(Resources.Load(Const.TutorialProfabPath + tempTutorialName));
            tempTutorialObject.transform.parent = tutorialParent.transform;
            tempTutorialObject.transform.localScale = new Vector3(1, 1, 1);
            tempTutorialObject.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            Finished();
        }
    }

    void GetLink()
    {
    }

    #region	Public Methods

    public void StartTutorial()
    {
        GameManager.Instance.Paused = true;

        BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider b in colliders)
        {
            b.enabled = false;
        }

        // Cleared so a restarted tutorial keeps no leftover steps. In any scene other than the two
        // listed, the queue stays empty and the first PlayNextTutorial call finishes at once.
        tutorialSequence.Clear();

        if (Application.loadedLevelName.Equals("Level01"))
        {
            foreach (string s in level01Sequence)
            {
                tutorialSequence.Enqueue(s);
            }
        }
        else if (Application.loadedLevelName.Equals("Level21"))
        {
            foreach (string s in level21Sequence)
            {
                tutorialSequence.Enqueue(s);
            }
        }

        isPlayTutorial = true;
        PlayNextTutorial();
    }

    #endregion

    #region	Private Methods

    private void Finished()
    {
        isPlayTutorial = false;

        foreach (Transform t in tutorialParent.transform)
        {
            Destroy(t.gameObject);
        }

        GameManager.Instance.Paused = false;

        BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider b in colliders)
        {
            b.enabled = true;
        }
    }

    #endregion
}
