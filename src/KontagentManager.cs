/*
 * Sends analytics events through KontagentBinding.customEvent. Each event carries a map whose st1
 * is a category (PROG for tutorial, APP for lifecycle) and whose st2 names the subtype. An
 * exception while building or sending an event is logged and not rethrown. SectionStart opens the
 * session before SESSION_START, and SectionStop sends SESSION_STOP before closing it, so both
 * events fall inside an open session.
 */
using UnityEngine;
using System.Collections.Generic;
public class KontagentManager
{
    private KontagentManager() { }
    /// <summary>
    /// Created when the class is first used; the private constructor blocks creation elsewhere.
    /// </summary>
    public static readonly KontagentManager Instance = new KontagentManager();

    public void BegainTutorial()
    {
        Debug.Log("BegainTutorial");
        try
        {
            Dictionary<string, string> tutBegin = new Dictionary<string, string>();
            tutBegin.Add("st1", "PROG");
            tutBegin.Add("st2", "TUTORIAL_START");

            string tutBeginName = "TUTORIAL_START";
            KontagentBinding.customEvent(tutBeginName,tutBegin);
        }
        catch(System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }

    }

    public void FinishedTutorial()
    {
        Debug.Log("FinishedTutorial");
        try
        {
            // AdxAnalyticsManager is notified inside the try block, so an exception there also
            // skips the Kontagent event.
            AdxAnalyticsManager.Instance.Tutorial_complete();
            Dictionary<string, string> tutFinished = new Dictionary<string, string>();
            tutFinished.Add("st1", "PROG");
            tutFinished.Add("st2", "TUTORIAL_COMPLETED");

            string tutFinishedName = "TUTORIAL_COMPLETED";
            KontagentBinding.customEvent(tutFinishedName,tutFinished);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void DoOneTutorialStep(string stepName)
    {
        Debug.Log(stepName);
        // Null or empty step names send nothing. Otherwise the step name itself becomes the event
        // name, while st2 stays TUTORIAL_STEP_FINISH.
        if (stepName == null || stepName.Length == 0) return;

        Debug.Log("DoOneTutorialStep");
        try
        {
            Dictionary<string, string> tutStep = new Dictionary<string, string>();
            tutStep.Add("st1", "PROG");
            tutStep.Add("st2", "TUTORIAL_STEP_FINISH");

            string tutStepName = stepName;
            KontagentBinding.customEvent(tutStepName,tutStep);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }
    public void AppStart()
    {
        try
        {
            Dictionary<string, string> td = new Dictionary<string, string>();
            td.Add("st1", "APP");
            td.Add("st2", "APP_START");

            string strAnalyticsName = "APP_START";
            KontagentBinding.customEvent(strAnalyticsName, td);
        }
        catch (System.Exception e)
        {
            // Failures here go to OutLog and not to the Unity console the other methods use.
            OutLog.Instance.Log("---------------------------------------------------------------7:" + e.ToString());
        }
    }
    public void SectionStart()
    {
        // This call is outside the try block, so an exception from starting the session reaches
        // the caller and no event is sent.
        KontagentBinding.startSession(KontagentBinding.theApiKey, false);
        try
        {
            Dictionary<string, string> td = new Dictionary<string, string>();
            td.Add("st1", "APP");
            td.Add("st2", "SESSION_START");

            string strAnalyticsName = "SESSION_START";
            KontagentBinding.customEvent(strAnalyticsName, td);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }
    public void SectionStop()
    {
        try
        {
            Dictionary<string, string> td = new Dictionary<string, string>();
            td.Add("st1", "APP");
            td.Add("st2", "SESSION_STOP");

            string strAnalyticsName = "SESSION_STOP";
            KontagentBinding.customEvent(strAnalyticsName, td);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }

        // Runs after the try block, so the session stops even if sending SESSION_STOP failed.
        KontagentBinding.stopSession();
    }
}
