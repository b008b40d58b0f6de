/*
 * Persistent UI hub that survives scene loads and is kept as one copy through the static
 * s_commonCanvas. Awake runs first: it removes duplicate copies, caps the frame rate, and replaces
 * missing friend save entries. Other scripts reach the panels through this instance. Each Open
 * method plays sound 0, raises the shared isSomeThingPanelOpen flag and calls that panel's Init.
 * ShowStageLogo sets the stage name that Header displays, counts logo shows, and triggers an
 * interstitial ad on some of them.
 */
using UnityEngine;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;
using UnityEngine.UI;

public class CommonCanvas : MonoBehaviour
{
		public GameObject stageLogo;
		public Text stageLogoText;
		[HideInInspector]public string stageNameString;

		public static CommonCanvas s_commonCanvas;
		/// <summary>
		/// Shared static flag set by the Open methods and by panel Init calls. DougaPanel and
		/// FriendTextBox clear it when they close.
		/// </summary>
		public static bool isSomeThingPanelOpen;

		public TextBox			textBox;
		public StatusPanel		statusPanel;
		public ItemPanel		itemPanel;
		public Setting			settingPanel;
		public ItemShopPanel	itemShopPanel;
		public ShopPanel		shopPanel;
		public SoubiShopPanel	soubiShopPanel;
		public RareShopPanel	rareShopPanel;
		public DougaPanel		dougaPanel;
		public KaidanPanel		kaidanPanel;
		public ReviewPanel		reviewPanel;
		public FriendPanel		friendPanel;
		public FriendTextBox	friendTextBox;
		public TenseiPanel		tenseiPanel;
		public GameObject		sceneStartObject;

		public Sprite[] zokuseiImageList;
		public GameObject redCrystal;
		public GameObject[] blueMetalList;
		public GameObject uraEffectPanel;
		public RankingPanel rankinguPanel;
		/// <summary>
		/// When true, ShowStageLogo puts a prefix in front of the stage name, and the prefixed name
		/// is what Header shows.
		/// </summary>
		public static bool isUraBool;

		[HideInInspector]public int createPointNumber;
		public HeroDeathPanel heroDeathPanel;

		void Awake() {

			// The tag search also finds this object. A count above one therefore means an earlier
			// copy survived a scene reload, so the new copy destroys itself before it can
			// overwrite s_commonCanvas.
			GameObject[] objects = GameObject.FindGameObjectsWithTag("CommonCanvas");
			if(objects.Length > 1) {
				Destroy(this.gameObject);
				return;
			}

			Application.targetFrameRate = 24; //60が理想
			DontDestroyOnLoad(this.gameObject);
			s_commonCanvas = this;

			try {
				// Reading getBoolInt throws when the first friend slot is null. The handler then
				// puts a new FriendData in every slot and saves, so later reads of these entries
				// find objects.
				var firstFriendGetBoolInt = SavableSingleton<SaveData>.Instance.friendDataList[0].getBoolInt;
			}
			catch(System.NullReferenceException) {
				for(int i = 0; i < SavableSingleton<SaveData>.Instance.friendDataList.Length; i++) {
						SavableSingleton<SaveData>.Instance.friendDataList[i] = new FriendData();
				}
				SavableSingleton<SaveData>.Instance.Save();
			}

		}

	public void ShowStageLogo(string stageName) {
		
		if (isUraBool) {
			stageNameString = "裏・" + stageName;
		}
		else {
			stageNameString = stageName;
		}
		// Header copies stageNameString, so the field must be assigned before this call.
		Header.s_header.SetStageName();

		sceneStartObject.SetActive(true);
		stageLogoText.text = stageNameString;
		stageLogo.SetActive(true);
		// The counter is saved with the data, so it continues across sessions. The ad shows when
		// the count modulo 7 is 5, that is on the 5th, 12th and 19th logo.
		++SavableSingleton<SaveData>.Instance.koukokuAmount;
		if (SavableSingleton<SaveData>.Instance.koukokuAmount % 7 == 5) {
			try {
				// FindObjectOfType returns null when no AdmobManager exists in the scene; the
				// exception this causes is caught and ignored, and no ad is shown.
				FindObjectOfType<AdmobManager>().ShowInter();
			}
			catch(System.NullReferenceException) {

			}
		}
		SavableSingleton<SaveData>.Instance.Save();
	}

		public void OpenStatusPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				statusPanel.Init();
		}

		public void OpenItemPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				itemPanel.Init();
		}

		public void OpenSettingPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				settingPanel.Init();
		}

		public void OpenItemShopPanel() {		
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				itemShopPanel.Init();
		}

		public void OpenShopPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				shopPanel.Init();
		}

		public void OpenSoubiShopPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				soubiShopPanel.Init();
		}

		public void OpenRareShopPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				rareShopPanel.Init();
		}

		public void OpenKaidanPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				kaidanPanel.Init();
		}

		public void OpenReviewPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				reviewPanel.Init();
		}

		public void OpenFriendPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				friendPanel.Init();
		}

		public void OpenTenseiPanel() {
				SoundManager.Instance.PlaySE(0);
				isSomeThingPanelOpen = true;
				tenseiPanel.Init();
		}

		public static void ShakeDisplay() {
				// Shakes the main camera vertically by 0.4 units for 0.4 seconds.
				iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.4f, "time", 0.4f));
		}


		public void OpenSns(string msg) {

				// An empty message is replaced by a built-in share text that includes the store
				// page and a hashtag.
				if (msg == string.Empty) {
						string goLink = "https://play.google.com/store/apps/details?id=com.example.yupara";
						msg = "【拡散希望】村の女の子のおじいちゃんが地下闘技場を建設中。完成にはツイートが多く必要です！ 勇者のパラドックス\n"
						+ goLink + "\n #勇パラ";
				}

				SWorker.SocialWorker.CreateChooser(msg, string.Empty);
		}

		/// <summary>
		/// Saves on quit so that values changed since the last explicit Save are kept.
		/// </summary>
		void OnApplicationQuit() {
				SavableSingleton<SaveData>.Instance.Save();
		}
}
