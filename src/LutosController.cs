using UnityEngine;

/// <summary>
/// The lotuses above TangSeng: entry n of LutosList shows n lotuses.
/// </summary>
public class LutosController : MonoBehaviour {
	public Transform[] LutosList;

	/// <summary>
	/// Shows only the entry at count; a count past the list shows the last one.
	/// </summary>
	public void Show(int count) {
		int index = Mathf.Clamp(count, 0, LutosList.Length - 1);
		for (int i = 0; i < LutosList.Length; ++i) {
			LutosList[i].gameObject.SetActive(i == index);
		}
	}
}
