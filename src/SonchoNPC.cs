/*
 * A story NPC. Start packs rank0 to rank9 into a list indexed by event rank. When touched while
 * mapRank equals eventRank, it plays that rank's lines, advances mapRank and saves, so each rank's
 * lines play once. Otherwise it shows talkList through ShowLevelText.
 */
using UnityEngine;
using System.Collections;

public class SonchoNPC : NPC {

	[Multiline]
	public string[] rank0;
	[Multiline]
	public string[] rank1;
	[Multiline]
	public string[] rank2;
	[Multiline]
	public string[] rank3;
	[Multiline]
	public string[] rank4;
	[Multiline]
	public string[] rank5;
	[Multiline]
	public string[] rank6;
	[Multiline]
	public string[] rank7;
	[Multiline]
	public string[] rank8;
	[Multiline]
	public string[] rank9;

	ArrayList talkArrayList;

	void Start(){
		talkArrayList = new ArrayList ();
		talkArrayList.Add (rank0);
		talkArrayList.Add (rank1);
		talkArrayList.Add (rank2);
		talkArrayList.Add (rank3);
		talkArrayList.Add (rank4);
		talkArrayList.Add (rank5);
		talkArrayList.Add (rank6);
		talkArrayList.Add (rank7);
		talkArrayList.Add (rank8);
		talkArrayList.Add (rank9);
	}

	public override void HitedHero(){
		int nowEventRank = SaveData.Instance.eventRank;
		if (nowEventRank == SaveData.Instance.mapRank) {
			// At rank 3, while this flag is 0, a separate panel opens instead and mapRank does not
			// advance, so the next touch repeats the check.
			if (SaveData.Instance.openReviewBoolInt == 0 && nowEventRank == 3) {
				CommonCanvas.s_commonCanvas.OpenReviewPanel ();
			} else {
				CommonCanvas.s_commonCanvas.textBox.GetText ((string[])talkArrayList [nowEventRank]);

				SaveData.Instance.mapRank++;
				SaveData.Instance.Save ();
			}
		} else {
			CommonCanvas.s_commonCanvas.textBox.ShowLevelText (talkList);
		}
	}
}
