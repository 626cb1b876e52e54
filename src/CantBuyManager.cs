/*
 * Shows the can't-buy panel with its opening animation and sets MainSceneBackButton.cantBuyOpened.
 * Closing plays the close clip, then clears the flag and hides the panel once that clip's length
 * has elapsed.
 */
using UnityEngine;
using System.Collections;

public class CantBuyManager : MonoBehaviour
{
	public GameObject CantBuyPanel;

	public void OpenCantBuy()
	{
		MainSceneBackButton.cantBuyOpened = true;
		CantBuyPanel.SetActive (true);
		CantBuyPanel.GetComponent<Animation> ().Play ("CantBuyInapp");
	}

	public void CloseCantBuy()
	{
		CantBuyPanel.GetComponent<Animation> ().Play ("CantBuyInappClose");
		StartCoroutine (DisableCantBuy());
	}

	IEnumerator DisableCantBuy()
	{
		yield return new WaitForSeconds (CantBuyPanel.GetComponent<Animation> ().GetClip ("CantBuyInappClose").length);
		MainSceneBackButton.cantBuyOpened = false;
		CantBuyPanel.SetActive (false);
	}
}
