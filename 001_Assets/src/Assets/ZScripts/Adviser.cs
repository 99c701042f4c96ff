/*
 * Plays a rewarded video ad on request and, only when it is watched to the end, reports that to
 * the Gestore, with one callback for the upgrade video and one for the x2 video.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Adviser : MonoBehaviour {

	public Gestore MyGestore;

	//-------------------
	public void LanciaAdvUpgrader () {
		Advertisement.Show ("rewardedVideo", new ShowOptions { resultCallback = FinitoAdvUpgrader });
	}
	//-------------------
	public void LanciaAdvX2 () {
		Advertisement.Show ("rewardedVideo", new ShowOptions { resultCallback = FinitoAdvX2 });
	}
	//-------------------
	void FinitoAdvUpgrader (ShowResult result) {
		if (result == ShowResult.Finished) {MyGestore.VistoVideoUpgrader (0);}
	}
	//-------------------
	void FinitoAdvX2 (ShowResult result) {
		if (result == ShowResult.Finished) {MyGestore.VistoVideo (0);}
	}
}
