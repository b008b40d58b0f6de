// The host's scene building: the stand-in for the scene files that the engine would load (Title, Prologe, Home,
// Game1..Game3). Each game scene holds its copy of the persistent objects, as the scenes of such a game do; the
// scripts' own Awake keeps the first and destroys the copies. Content is the least that lets every job run.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code through the factories that Register hands to the engine by scene name.
/// Obj makes a positioned, optionally tagged or hidden object. Add attaches a component, runs the
/// caller's setter, then uses reflection to give every still-empty public UI field a fresh child,
/// so later wiring can reach buttons nobody built by hand. Wire, Hold and Close record persistent
/// listeners that Program's call command later finds by target type, method name and argument.
/// Persistent builds the shared set for every non-title scene and returns the canvas that outside
/// buttons must press, and Home and Game then add NPCs, enemies, drops and exits.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer given to every object built by Enemy&lt;T&gt;; MagicRay's mask is built from it as 1
	/// &lt;&lt; 8 = 256, so the ray's filter and the enemies' layer stay tied together.
	/// </summary>
	public const int ENEMY_LAYER = 8;
	/// <summary>
	/// Indexed by map - 1 for a game scene's stageName and by row index for the stair panel's map
	/// names, so it needs one entry for each of Game1 to Game3.
	/// </summary>
	static readonly string[] STAGE_NAMES = { "北の森", "闇の洞窟", "魔王の塔" };

	public static void Register()
	{
		// Title gets only a camera and its master script; the persistent set is not built there.
		Engine.AddScene("Title", () => { Camera(); Obj("TitleMaster").AddComponent<TitleMaster>(); });
		Engine.AddScene("Prologe", Prologe);
		Engine.AddScene("Home", Home);
		for (int n = 1; n <= 3; n++) {
			// map copies n so each factory keeps its own number; the lambda runs later, when the
			// engine loads the scene, by which time n has run past 3.
			int map = n;
			Engine.AddScene("Game" + map, () => Game(map));
		}
	}

	// ---- building helpers ----

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, bool active = true)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent);
		// Position is set after parenting, so x and y are relative to the parent when one is
		// given.
		g.transform.localPosition = new Vector3(x, y, 0);
		if (tag != null) g.tag = tag;
		// Activation is set last, after name, parent, position and tag; objects built with active
		// false start hidden until something turns them on.
		g.SetActive(active);
		return g;
	}

	/// <summary>Adds T, lets set fill what the scene sets, then gives each empty UI field a fresh child named after it.</summary>
	public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		// The setter runs before the fill loop, so any field it assigns, or any child it creates
		// for a field, is kept rather than replaced.
		set?.Invoke(c);
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			// Fields already holding an object, or marked HideInInspector, are left alone;
			// non-object fields such as ints and arrays fall through every branch below.
			if (f.GetValue(c) as UnityEngine.Object != null || f.IsDefined(typeof(HideInInspector))) continue;
			Type t = f.FieldType;
			if (t == typeof(GameObject)) {
				var child = Obj(f.Name, g.transform);
				// A GameObject field whose name contains Button gets a Button here, so Wire later
				// reuses it rather than adding one, as with uraButton and magicButtonObject.
				if (f.Name.Contains("Button")) child.AddComponent<Button>();
				f.SetValue(c, child);
			} else if (t == typeof(Transform)) {
				var child = Obj(f.Name, g.transform);
				// The field holds the new child's RectTransform, not the child object.
				f.SetValue(c, child.AddComponent<RectTransform>());
			} else if (t == typeof(Text) || t == typeof(Image) || t == typeof(Button) || t == typeof(AudioSource) || t == typeof(SpriteRenderer)) {
				// For these five types the non-generic AddComponent gives the child the field's
				// exact type; any other type is skipped.
				f.SetValue(c, Obj(f.Name, g.transform).AddComponent(t));
			}
		}
		return c;
	}

	static Collider2D Collider(GameObject g, float radius, bool trigger)
	{
		// Radius and trigger flag are set in the setter, so they are in place before Add's fill
		// loop runs.
		return Add<Collider2D>(g, c => { c.radius = radius; c.isTrigger = trigger; });
	}

	/// <summary>
	/// Sprites come from Resources by path; Gear, ItemInfo and the zokusei list each build that
	/// path from a folder and a name.
	/// </summary>
	static Sprite Art(string path) => Resources.Load<Sprite>(path);

	static T[] Many<T>(GameObject parent, string name, int n, Action<T, int> set = null) where T : Component
	{
		var list = new T[n];
		// Children are named name0, name1 and so on; capturing i is fine because Add invokes set
		// before returning, while i still holds this pass's value.
		for (int i = 0; i < n; i++) list[i] = Add<T>(Obj(name + i, parent.transform), c => set?.Invoke(c, i));
		return list;
	}

	/// <summary>A row prefab: an asset outside the scene with its UI filled; a press of its button (the row's own, or
	/// the one that button picks) calls the row's method.</summary>
	static GameObject Row<T>(string name, string method = null, Func<T, Component> button = null) where T : Component
	{
		var g = Engine.Prefab(name);
		g.AddComponent<Image>();
		// The Button is added before Add<T>, so a row with no button picker is wired through this
		// same Button rather than a second one.
		g.AddComponent<Button>();
		T row = Add<T>(g);
		// With no method the row is left unwired, as the ranking rows are.
		if (method != null) Wire(button == null ? g : button(row).gameObject, row, method);
		return g;
	}

	/// <summary>The scene file's wiring of a button on g: a press calls target's method, with its fixed argument.</summary>
	static GameObject Wire(GameObject g, UnityEngine.Object target, string method, string argument = null)
	{
		// An existing Button is reused, so an object that Add or Row already gave a Button gains a
		// listener rather than a duplicate component.
		Button b = g.GetComponent<Button>();
		(b != null ? b : g.AddComponent<Button>()).onClick.AddPersistentListener(target, method, argument);
		// Returning g lets calls nest, as in Hold(Wire(...)) for the stat rows and the header
		// button array.
		return g;
	}

	/// <summary>
	/// Each panel gets its own CloseButton child calling the panel's SelfClose with no argument.
	/// </summary>
	static void Close(Component panel) => Wire(Obj("CloseButton", panel.transform), panel, "SelfClose");

	/// <summary>A hold button's trigger: pointer down and up call target's down and up methods.</summary>
	static void Hold(GameObject g, UnityEngine.Object target, string down, string up, string argument)
	{
		var trigger = g.AddComponent<EventTrigger>();
		// Both entries carry the same argument, so a hold on stat row 2 sends "2" to the down and
		// the up method alike; Program.Call reaches these trigger entries too and never checks
		// interactable for them.
		foreach (var (id, method) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) }) {
			var entry = new EventTrigger.Entry { eventID = id };
			entry.callback.AddPersistentListener(target, method, argument);
			trigger.triggers.Add(entry);
		}
	}

	static void Camera()
	{
		// Title and every scene that calls Persistent build one camera each.
		Obj("Main Camera", tag: "MainCamera").AddComponent<Camera>();
	}

	// ---- the persistent objects, copied in every game scene ----

	/// <summary>Builds them; returns the canvas that lives on.</summary>
	static CommonCanvas Persistent()
	{
		// Every call builds a full new set; nothing here checks for copies left from an earlier
		// scene.
		Camera();
		var sound = Obj("SoundManager");
		Add<SoundManager>(sound, s => {
			// The bgmNumber values set below, 1 and 2, fall inside this three-entry list.
			s.bgmList = new[] { Resources.Load<AudioClip>("BGM/prologue"), Resources.Load<AudioClip>("BGM/village"), Resources.Load<AudioClip>("BGM/field") };
			// Twenty slots loaded from SE/se0 to SE/se19; Friend plays index 5 on each hit it
			// lands.
			s.seList = new AudioClip[20];
			for (int i = 0; i < s.seList.Length; i++) s.seList[i] = Resources.Load<AudioClip>("SE/se" + i);
		});

		Add<Soubi>(Obj("Soubi"), s => {
			// Arguments follow Gear's order: name, level limit, value, cost, zokusei, then base
			// hp, atk, def, speed and luck; the second bukiList entry has limit 5, value 300, cost
			// 3, zokusei 1, atk 12 and speed 1.
			s.bukiList = new[] { Gear("木の剣", 1, 0, 1, 0, 0, 3, 0, 0, 0), Gear("鉄の剣", 5, 300, 3, 1, 0, 12, 0, 1, 0), Gear("炎の剣", 20, 5000, 10, 2, 20, 45, 0, 3, 5) };
			s.bouguList = new[] { Gear("布の服", 1, 0, 1, 0, 20, 0, 2, 0, 0), Gear("鉄の鎧", 5, 300, 3, 3, 80, 0, 10, 0, 0), Gear("水の鎧", 20, 5000, 10, 3, 300, 0, 40, 0, 5) };
		});

		var item = Obj("Item");
		// Each item script sits on its own child of Item, and itemNumber 0, 1, 2 matches its
		// position in itemList.
		Add<Item>(item, it => it.itemList = new ItemScript[] {
			Add<HeelItem>(Obj("Herb", item.transform), h => { h.heelAmount = 50; h.itemStatus = ItemInfo("やくそう", "HPを50回復する。", 0, 1, 0, 20); }),
			Add<HeelItem>(Obj("Elixir", item.transform), h => { h.heelAmount = -1; h.itemStatus = ItemInfo("エリクサー", "HPを全て回復する。", 1, 5, 2, 500); }),
			Add<ItemExp>(Obj("ExpBook", item.transform), e => { e.expAmount = 100; e.itemStatus = ItemInfo("経験の書", "経験値を100得る。", 2, 1, 3, 1000); }),
		});

		var effect = Obj("EffectCanvas", tag: "EffectCanvas");
		Add<EffectCanvas>(effect, e => {
			// Both effects start inactive.
			e.hitEffect = Obj("HitEffect", effect.transform, active: false);
			e.hitEffect.AddComponent<HitEffect>();
			e.levelUpEffect = Obj("LevelUpEffect", effect.transform, active: false);
			// The two damage text prefabs carry the same GoldTextObject script and differ only by
			// prefab name; each pool gets one prefab to copy.
			var text = Engine.Prefab("DamageText");
			Add<GoldTextObject>(text);
			var cri = Engine.Prefab("CriDamageText");
			Add<GoldTextObject>(cri);
			var create = Engine.Prefab("EnemyCreateEffect");
			create.AddComponent<EnemyCreateEffect>();
			e.textPool = Add<Pool>(Obj("TextPool", effect.transform), p => p.prefab = text);
			e.criTextPool = Add<Pool>(Obj("CriTextPool", effect.transform), p => p.prefab = cri);
			e.enemyCreatePool = Add<Pool>(Obj("EnemyCreatePool", effect.transform), p => p.prefab = create);
		});

		var cc = CommonCanvas();
		// The header is this scene's; its buttons press the canvas that lives on (the first scene's, else this one).
		global::CommonCanvas live = global::CommonCanvas.s_commonCanvas != null ? global::CommonCanvas.s_commonCanvas : cc;
		var header = Obj("Header");
		Transform ht = header.transform;
		// Only the status, item and friend buttons go into headerButton; the stair, setting, shop
		// and SNS buttons are wired to the same live canvas but stay out of the array.
		Add<Header>(header, h => h.headerButton = new[] {
			Wire(Obj("StatusButton", ht), live, "OpenStatusPanel"), Wire(Obj("ItemButton", ht), live, "OpenItemPanel"), Wire(Obj("FriendButton", ht), live, "OpenFriendPanel") });
		Wire(Obj("KaidanButton", ht), live, "OpenKaidanPanel");
		Wire(Obj("SettingButton", ht), live, "OpenSettingPanel");
		Wire(Obj("ShopButton", ht), live, "OpenShopPanel");
		// Program.Call compares argument ?? "" with the typed text, so this empty argument is
		// matched by "call CommonCanvas.OpenSns" with nothing after it, just as a missing argument
		// would be.
		Wire(Obj("SnsButton", ht), live, "OpenSns", "");

		var hero = Obj("Hero", tag: "Hero");
		var heroImage = Obj("HeroImage", hero.transform);
		heroImage.AddComponent<SpriteRenderer>();
		heroImage.AddComponent<Animator>();
		Add<TouchPoint>(hero, t => {
			t.nextPointPrefab = Engine.Prefab("NextPoint");
			t.nextPointPrefab.AddComponent<SpriteRenderer>();
		});
		// Hero is added here, after TouchPoint; the reset button sits in this scene's own setting
		// panel, not the live canvas's, and presses this scene's Hero.
		Wire(Obj("ResetButton", cc.settingPanel.transform), Add<Hero>(hero), "Reset");
		Collider(hero, 0.5f, false);

		var friend = Obj("Friend", tag: "Friend");
		// Friend.Awake looks up its SpriteRenderer on a child with this exact name, so the child
		// is made before Friend is added.
		Obj("FriendImage", friend.transform).AddComponent<SpriteRenderer>();
		Add<Friend>(friend);
		// A trigger collider, so Friend's OnTriggerEnter2D and OnTriggerExit2D see the enemies it
		// overlaps.
		Collider(friend, 0.5f, true);
		// Returning the live canvas lets scene content wire buttons to panels that outlast the
		// scene.
		return live;
	}

	static SoubiStatus Gear(string name, int limit, int value, int cost, int zokusei, int hp, int atk, int def, int sp, int luck)
	{
		return new SoubiStatus { soubiName = name, soubiImage = Art("Soubi/" + name), limitLevel = limit, value = value, cost = cost, zokuseiNum = zokusei,
			defaultHp = hp, defaultAtk = atk, defaultDef = def, defaultSpeed = sp, defaultLuck = luck };
	}

	static ItemStatus ItemInfo(string name, string disc, int number, int limit, int rare, int value)
	{
		return new ItemStatus { itemName = name, itemDisc = disc, itemImage = Art("Item/" + name), itemNumber = number, limitLevel = limit, rareRate = rare, value = value };
	}

	static CommonCanvas CommonCanvas()
	{
		var canvas = Obj("CommonCanvas", tag: "CommonCanvas");
		Transform c = canvas.transform;
		return Add<CommonCanvas>(canvas, cc => {
			cc.zokuseiImageList = new[] { Art("Zokusei/none"), Art("Zokusei/fire"), Art("Zokusei/water"), Art("Zokusei/wood") };
			// The red crystal drop is worth 1; the two blue metal drops are worth 1 and 5.
			cc.redCrystal = Drop("RedCrystal", true, 1);
			cc.blueMetalList = new[] { Drop("BlueMetal", false, 1), Drop("BigBlueMetal", false, 5) };
			cc.uraEffectPanel = Obj("UraEffectPanel", c, active: false);
			cc.stageLogo = Obj("StageLogo", c, active: false);
			cc.stageLogoText = Add<Text>(Obj("StageLogoText", cc.stageLogo.transform));
			cc.textBox = Add<TextBox>(Obj("TextBox", c, active: false));
			// The box's own object is wired, so a press anywhere on it calls PressBoxButton.
			Wire(cc.textBox.gameObject, cc.textBox, "PressBoxButton");

			cc.statusPanel = Add<StatusPanel>(Obj("StatusPanel", c, active: false));
			var status = cc.statusPanel.transform;
			var furiwake = Obj("FuriwakePanel", status, active: false);
			var fw = Add<FuriwakePanel>(furiwake, p => {
				// Each list holds five entries, named point0 to point4 and so on, and index i in
				// every list belongs to the same stat row.
				p.statusTextList = Many<Text>(furiwake, "point", 5);
				p.addStatusTextList = Many<Text>(furiwake, "add", 5);
				p.plusButtonList = Many<Button>(furiwake, "plus", 5);
				p.mainasuButtonList = Many<Button>(furiwake, "minus", 5);
				p.halfButtonList = Many<Button>(furiwake, "half", 5);
			});
			// Row i passes its index as a string from "0" to "4"; plus and minus buttons get both
			// a click and a hold trigger, half buttons only a click.
			for (int i = 0; i < 5; i++) {
				string n = i + string.Empty;
				Hold(Wire(fw.plusButtonList[i].gameObject, fw, "PressPlusButton", n), fw, "PushDown", "PushUp", n);
				Hold(Wire(fw.mainasuButtonList[i].gameObject, fw, "PressMainasuButton", n), fw, "PushDownMainasu", "PushUpMainasu", n);
				Wire(fw.halfButtonList[i].gameObject, fw, "PressHalfButton", n);
			}
			// decideButton and FuriwakeResetButton were created by Add's fill, since the setter
			// above leaves them unset.
			Wire(fw.decideButton.gameObject, fw, "PressDecideButton");
			Wire(fw.FuriwakeResetButton, fw, "PressResetButton");
			Close(fw);
			// Equipment rows are pressed through their own Button, which calls PressSelf.
			var soubiPanel = Add<SoubiPanel>(Obj("SoubiPanel", status, active: false), s => s.soubiContentButtonPrefab = Row<SoubiContentButton>("SoubiContent", "PressSelf"));
			Close(soubiPanel);
			Wire(Obj("FuriwakeButton", status), fw, "Init");
			// The two buttons open the same panel, BukiButton with "0" and BouguButton with "1".
			Wire(Obj("BukiButton", status), soubiPanel, "Init", "0");
			Wire(Obj("BouguButton", status), soubiPanel, "Init", "1");
			Close(cc.statusPanel);

			// Item rows are pressed through their itemButton field, not through the row's own
			// Button that Row also adds.
			cc.itemPanel = Add<ItemPanel>(Obj("ItemPanel", c, active: false), p => p.contentPrefab = Row<ItemContent>("ItemContent", "PressUse", r => r.itemButton));
			Close(cc.itemPanel);
			cc.settingPanel = Add<Setting>(Obj("SettingPanel", c, active: false));
			// Makes ChangeBGMUp, ChangeBGMDown, ChangeSEUp and ChangeSEDown, sending "1" or "-1"
			// to the named method.
			foreach (string m in new[] { "ChangeBGM", "ChangeSE" }) {
				Wire(Obj(m + "Up", cc.settingPanel.transform), cc.settingPanel, m, "1");
				Wire(Obj(m + "Down", cc.settingPanel.transform), cc.settingPanel, m, "-1");
			}
			Close(cc.settingPanel);
			// Both shops use ItemShopContent rows, built from differently named prefabs.
			cc.itemShopPanel = Add<ItemShopPanel>(Obj("ItemShopPanel", c, active: false), p => p.contentPrefab = Row<ItemShopContent>("ItemShopContent", "PressBuy", r => r.itemButton));
			cc.rareShopPanel = Add<RareShopPanel>(Obj("RareShopPanel", c, active: false), p => p.contentPrefab = Row<ItemShopContent>("RareShopContent", "PressBuy", r => r.itemButton));
			Close(cc.itemShopPanel);
			Close(cc.rareShopPanel);
			cc.shopPanel = Add<ShopPanel>(Obj("ShopPanel", c, active: false), p => p.packList = new[] { 5, 30, 100 });
			// Pack0 to Pack2 send their index, "0" to "2", one for each of the three packList
			// entries.
			for (int i = 0; i < 3; i++) Wire(Obj("Pack" + i, cc.shopPanel.transform), cc.shopPanel, "Buy", i + string.Empty);
			Close(cc.shopPanel);
			cc.soubiShopPanel = Add<SoubiShopPanel>(Obj("SoubiShopPanel", c, active: false), p => {
				p.shopContentPrefab = Row<SoubiShopContent>("SoubiShopContent", "BuySoubi", r => r.buyButton);
				p.kyokaContentPrefab = Row<SoubiKyokaContent>("SoubiKyokaContent", "KyokaSoubi", r => r.buyButton);
			});
			Close(cc.soubiShopPanel);
			cc.dougaPanel = Add<DougaPanel>(Obj("DougaPanel", c, active: false), p => Add<Text>(Obj("msgText", p.transform)).text = "動画を見て<color=red>赤の秘石</color>を1個もらいますか？");
			// yesButton and noButton come from Add's fill; the no button calls SelfClose, as a
			// close button does.
			Wire(cc.dougaPanel.yesButton.gameObject, cc.dougaPanel, "DougaStart");
			Wire(cc.dougaPanel.noButton.gameObject, cc.dougaPanel, "SelfClose");
			var kaidan = Obj("KaidanPanel", c, active: false);
			// Three rows, Map0 to Map2, each named from STAGE_NAMES[i]; newImageObject is assigned
			// in the setter, so Add leaves it and its NEW text alone.
			cc.kaidanPanel = Add<KaidanPanel>(kaidan, k => k.contentList = Many<KaidanContent>(kaidan, "Map", 3, (row, i) => {
				Add<Text>(Obj("mapName", row.transform)).text = STAGE_NAMES[i];
				row.newImageObject = Obj("newImageObject", row.transform);
				Add<Text>(row.newImageObject).text = "NEW";
				// The row itself is the pressable button, calling its own PressButton.
				Wire(row.gameObject, row, "PressButton");
			}));
			// uraButton comes from Add's fill; its name contains Button, so it already has the
			// Button that Wire reuses.
			Wire(cc.kaidanPanel.uraButton, cc.kaidanPanel, "OpenUra");
			Wire(Obj("normalButton", kaidan.transform), cc.kaidanPanel, "OpenNormal");
			Close(cc.kaidanPanel);
			cc.reviewPanel = Add<ReviewPanel>(Obj("ReviewPanel", c, active: false), p => Add<Text>(Obj("msgText", p.transform)).text = "楽しんでいただけたら、レビューで応援してください！");
			Wire(Obj("ReviewButton", cc.reviewPanel.transform), cc.reviewPanel, "PressReview");
			Close(cc.reviewPanel);
			var friendPanel = Obj("FriendPanel", c, active: false);
			// Row 0 is the slime and row 1 the golem; these indices match the friendNumber of the
			// two friend NPCs in Home and the row Friend.DamageCalc reads through
			// FriendPanel.openContntNumber.
			cc.friendPanel = Add<FriendPanel>(friendPanel, p => p.contentList = Many<FriendContent>(friendPanel, "Friend", 2, (f, i) => {
				f.rareText = Add<Text>(Obj("rareText", f.transform));
				f.rareText.text = i == 0 ? "R" : "SSR";
				f.rareText.gameObject.AddComponent<Animator>();
				f.charaNameText = Add<Text>(Obj("charaNameText", f.transform));
				f.charaNameText.text = i == 0 ? "スライム" : "ゴーレム";
				f.imageName = i == 0 ? "slime" : "golem";
				f.value = i == 0 ? 3 : 5;
				// These are base values; FriendStatusInit scales them by the slot's saved upgrade
				// count.
				f.friendStatus = i == 0
					? new FriendStatus { defaultHp = 60, defaultAtk = 5, defaultDef = 2, speed = 1.5f }
					: new FriendStatus { defaultHp = 150, defaultAtk = 12, defaultDef = 8, speed = 2f };
			}));
			// kyokaButton and callButton exist only after Add's fill, so they are wired once Many
			// has returned.
			foreach (FriendContent f in cc.friendPanel.contentList) {
				Wire(f.kyokaButton.gameObject, f, "PressKyokaButton");
				Wire(f.callButton.gameObject, f, "PressSammonButton");
			}
			Close(cc.friendPanel);
			var box = cc.friendTextBox = Add<FriendTextBox>(Obj("FriendTextBox", c, active: false));
			Wire(box.gameObject, box, "PressBoxButton");
			Wire(box.yesButton.gameObject, box, "PressYesButton");
			Wire(box.noButton.gameObject, box, "PressNoButton");
			cc.tenseiPanel = Add<TenseiPanel>(Obj("TenseiPanel", c, active: false));
			Wire(Obj("TenseiButton", cc.tenseiPanel.transform), cc.tenseiPanel, "Tensei");
			Close(cc.tenseiPanel);
			// Ranking rows get no method, so their Buttons stay unwired.
			cc.rankinguPanel = Add<RankingPanel>(Obj("RankingPanel", c, active: false), p => p.contentPrefab = Row<RankingContent>("RankingContent"));
			Close(cc.rankinguPanel);
			var death = Obj("HeroDeathPanel", c, active: false);
			// buttonParent and yesButton are set in the setter so yesButton lands under
			// buttonParent beside the home and kakin buttons, instead of being a direct child that
			// Add would make.
			var d = cc.heroDeathPanel = Add<HeroDeathPanel>(death, p => {
				p.buttonParent = Obj("buttonParent", death.transform);
				p.yesButton = Add<Button>(Obj("yesButton", p.buttonParent.transform));
			});
			Wire(d.yesButton.gameObject, d, "Continue");
			Wire(Obj("homeButton", d.buttonParent.transform), d, "TranditionHome");
			Wire(Obj("kakinButton", d.buttonParent.transform), d, "OpenKakinPanel");
		});
	}

	static GameObject Drop(string name, bool red, int amount)
	{
		var g = Engine.Prefab(name);
		Add<DropItem>(g, d => { d.isRed = red; d.amount = amount; });
		// A trigger of radius 0.4, a little smaller than the 0.5 used for characters and exits.
		Collider(g, 0.4f, true);
		return g;
	}

	// ---- the scenes ----

	static void Prologe()
	{
		// Prologe builds the full persistent set before its own content; its exit leads to village
		// start point 0.
		Persistent();
		Add<StartMaster>(Obj("StartMaster"), s => s.stringList = new[] {
			"ここは地下闘技場のある小さな村。",
			"魔物があふれ、村人たちは困っている。",
			"勇者よ、村へ向かい村長の話を聞くのだ。" });
		Exit(5, 0);
	}

	static void Home()
	{
		CommonCanvas live = Persistent();
		Add<GameMaster>(Obj("GameMaster"), g => {
			g.bgmNumber = 1;
			g.stageName = "はじまりの村";
			// Start point 0 is at the origin and point 1 at x 8; exits pick them by index,
			// Prologe's 0 and each game scene's 1.
			g.startPointList = new[] { Obj("StartPoint0").transform, Obj("StartPoint1", x: 8).transform };
		});
		Obj("HomeMaster").AddComponent<HomeMaster>();
		// Wired to the live canvas's douga panel, not to this scene's copy.
		Wire(Obj("DougaButton"), live.dougaPanel, "Init");
		Npc<NPC>("Villager", -6, 3, "いらっしゃい、勇者さま。", "北の森には魔物が出るよ。");
		Npc<LevelNPC>("Teacher", -3, 3, "修行は積んでいるかね？");
		// Npc returns the GameObject, so GetComponent fetches the SonchoNPC; the four rank lists
		// are set after Add has already run.
		Set(Npc<SonchoNPC>("Soncho", 0, 3, "ふむ、まだ早いようじゃ。").GetComponent<SonchoNPC>(), s => {
			s.rank0 = new[] { "よく来た、勇者よ。", "北の森の魔物を退治してくれぬか。階段から行けるぞ。" };
			s.rank1 = new[] { "森の主を倒したか！", "次は洞窟じゃ。" };
			s.rank2 = new[] { "洞窟も越えたか。", "最後は塔じゃ。魔王が待っておる。" };
			s.rank3 = new[] { "塔の魔物はまだ強い。気をつけるのじゃ。" };
		});
		Npc<RandomNPC>("Girl", 3, 3, "今日はいい天気ね。", "おじいちゃん、闘技場を作ってるの。", "青い金属は強化に使えるのよ。");
		// No talk lines are passed, so its talkList is an empty array.
		Npc<RankingNPC>("Ranker", 6, 3);
		Npc<ItemShopNPC>("ItemShop", -6, -3);
		// RareShop shares the ItemShopNPC script and differs only by this tag, set after Npc
		// returns because Npc passes no tag.
		Npc<ItemShopNPC>("RareShop", -3, -3).tag = "RareShop";
		Npc<SoubiShopNPC>("SoubiShop", 0, -3);
		// The fourth argument is the friend slot, 0 or 1, matching the friend panel rows; the
		// fifth is the value copied into FriendTextSet.
		FriendNpc("SlimeNPC", 3, -3, 0, 3, "ぼく、わるいスライムじゃないよ。", "いっしょに連れていってくれる？", "赤の秘石をくれたら仲間になるよ。");
		FriendNpc("GolemNPC", 6, -3, 1, 10, "ゴゴゴ……", "ツヨイ　ユウシャ　スキ。", "ヒセキ　クレタラ　ナカマ。");
		var tensei = Obj("Tensei", x: -9);
		Add<TenseiObject>(tensei, t => t.talkList = new[] { "ここは転生の祭壇。", "レベル100になったらまた来なさい。" });
		// A solid collider of radius 0.5, like the NPCs.
		Collider(tensei, 0.5f, false);
	}

	static GameObject Npc<T>(string name, float x, float y, params string[] talk) where T : NPC
	{
		var g = Obj(name, x: x, y: y);
		Obj("NPCImage", g.transform).AddComponent<SpriteRenderer>();
		// npcImageName is the object's own name; talk is never null, since params yields an empty
		// array when no lines are given.
		Add<T>(g, n => { n.talkList = talk; n.npcImageName = name; });
		Collider(g, 0.5f, false);
		return g;
	}

	static void FriendNpc(string name, float x, float y, int number, int value, params string[] talk)
	{
		// No talk reaches Npc, so the NPC's talkList is empty; the lines travel in FriendTextSet
		// together with a fixed refusal line.
		Npc<FriendNPC>(name, x, y).GetComponent<FriendNPC>().friendTextSet = new FriendTextSet {
			friendNumber = number, talkList = talk, value = value, noString = "そっか……また来てね。" };
	}

	/// <summary>
	/// Calls set on c at once; the typed parameter lets the lambda reach members of T without a
	/// cast.
	/// </summary>
	static void Set<T>(T c, Action<T> set) => set(c);

	static void Game(int map)
	{
		Persistent();
		// Template arguments: name, map, hp, atk, def, speed, luck, exp, coin, zokusei; all but
		// speed, luck and zokusei are multiplied by map, so the golem on map 2 has hp 160, atk 20,
		// def 12, exp 40 and coin 80.
		var templates = new[] {
			Template("Slime", map, 20, 3, 1, 1.5f, 1, 5, 10, 0),
			Template("Bat", map, 30, 5, 2, 1.2f, 3, 8, 15, 1),
			Template("Golem", map, 80, 10, 6, 2f, 2, 20, 40, 2),
			Template("MetalSlime", map, 10, 2, 50, 1f, 30, 200, 300, 3),
		};
		// Only the metal slime template gets a drop: one item at rate 50.
		Set(templates[3].GetComponent<Enemy>(), e => { e.dropNum = 1; e.dropRate = 50f; });
		Add<GameMaster>(Obj("GameMaster"), g => {
			g.bgmNumber = 2;
			g.stageName = STAGE_NAMES[map - 1];
			g.startPointList = new[] { Obj("StartPoint0").transform };
			// The first random list holds slime and bat, the second the golem, the rare slot the
			// metal slime; eventStrongRate is 2 only on map 3.
			g.randamEnemyList1 = new[] { templates[0], templates[1] };
			g.randamEnemyList2 = new[] { templates[2] };
			g.rareEnemy = templates[3];
			g.eventStrongRate = map == 3 ? 2 : 1;
		});
		Add<AdmobManager>(Obj("AdmobManager"));
		MagicRay();
		// Three enemies at x 4 with y 3, 0 and -3; only Enemy2 is strong, and map 3 uses
		// EventEnemy instead of Enemy.
		for (int i = 0; i < 3; i++) {
			if (map == 3) Enemy<EventEnemy>("Enemy" + i, 4, 3 - 3 * i, i == 2);
			else Enemy<Enemy>("Enemy" + i, 4, 3 - 3 * i, i == 2);
		}
		string[] talk = { "よくぞ来た、勇者よ。", "ここを通りたくば、我を倒してゆけ！" };
		string[] end = { "ぐふっ……見事だ……。" };
		// Boss goes onto the object that FixedEnemy already gave an Enemy, so that object carries
		// both scripts, with bossNumber equal to map.
		Add<Boss>(FixedEnemy("Boss", 10, 0, map), b => { b.bossNumber = map; b.bossString = talk; b.bossEndString = end; });
		if (map == 3) {
			Add<EventBoss>(FixedEnemy("EventBoss", 10, 4, map), b => { b.eventBossNumber = 1; b.bossString = talk; b.bossEndString = end; });
			// Scaled with map + 1 = 4: hp 800, atk 32, def 12, exp and coin 400, and zokusei 4 % 4
			// = 0.
			var last = FixedEnemy("LastBoss", 10, -4, map + 1);
			Add<Boss>(last, b => { b.bossNumber = 8; b.bossString = talk; b.bossEndString = end; });
			last.AddComponent<LastBoss>();
		}
		// Only map 1 gets the fixed red crystal, worth 1, and the blue treasure, worth 5.
		if (map == 1) {
			var drop = Obj("RedCrystalDrop", x: -3, y: 3);
			Add<DropItem>(drop, d => { d.isRed = true; d.amount = 1; });
			Collider(drop, 0.4f, true);
			var treasure = Obj("TreasureBlue", x: -3, y: -3);
			Add<OneDropItem>(treasure, d => { d.oneDropItemNumber = 0; d.amount = 5; });
			Collider(treasure, 0.4f, true);
		}
		// Leads back to village start point 1, at x 8.
		Exit(-6, 1);
	}

	/// <summary>The way back to the village, arriving at its start point pointNumber.</summary>
	static void Exit(float x, int pointNumber)
	{
		var g = Obj("ToVillage", x: x);
		Add<TranditionPoint>(g, t => t.pointNumber = pointNumber);
		Collider(g, 0.5f, true);
	}

	/// <summary>A boss: an enemy that keeps its own status (negative reCreateTime).</summary>
	static GameObject FixedEnemy(string name, float x, float y, int map)
	{
		// Built as a plain Enemy that is not strong; the status Enemy<T> left is then replaced.
		var boss = Enemy<Enemy>(name, x, y, false);
		boss.reCreateTime = -1;
		// On map 2 this gives hp 400, atk 16, def 6, exp and coin 200; zokuseiNum = map % 4 keeps
		// it in 0 to 3, the range of the canvas's four zokusei images.
		boss.status = new EnemyStatus { defaultHp = 200 * map, atk = 8 * map, def = 3 * map, speed = 1.5f, luck = 2, exp = 100 * map, coin = 100 * map, zokuseiNum = map % 4 };
		return boss.gameObject;
	}

	/// <summary>An enemy template (a prefab that GameMaster's lists name; never in the scene).</summary>
	static GameObject Template(string name, int map, int hp, int atk, int def, float speed, int luck, int exp, int coin, int zokusei)
	{
		// Unlike Enemy<T>, a template gets no tag, layer, collider, bars or Animator here, only
		// the image child and the Enemy script.
		var g = Engine.Prefab(name);
		var image = Obj("EnemyImage", g.transform);
		image.AddComponent<SpriteRenderer>().sprite = Art("Enemy/" + name);
		Add<Enemy>(g, e => {
			e.childImage = image;
			e.status = new EnemyStatus { defaultHp = hp * map, atk = atk * map, def = def * map, speed = speed, luck = luck, exp = exp * map, coin = coin * map, zokuseiNum = zokusei };
		});
		return g;
	}

	static T Enemy<T>(string name, float x, float y, bool strong) where T : Enemy
	{
		var g = Obj(name, x: x, y: y, tag: "Enemy");
		// Every scene enemy is on ENEMY_LAYER, which is what MagicRay's mask selects.
		g.layer = ENEMY_LAYER;
		var image = Obj("EnemyImage", g.transform);
		image.AddComponent<SpriteRenderer>();
		var bar = Obj("HpBarBG", g.transform);
		var hpBar = Obj("HpBar", bar.transform);
		// Each bar sits under its own background object; only HpBar's Transform is kept in a
		// field.
		Obj("AtkBar", Obj("AtkBarBG", g.transform).transform);
		g.AddComponent<Animator>();
		T e = Add<T>(g, en => {
			en.hpBar = hpBar.transform;
			en.zokuseiImage = Obj("ZokuseiImage", g.transform).AddComponent<SpriteRenderer>();
			en.childImage = image;
			en.isStrongEnemyBool = strong;
		});
		// The body's trigger has radius 0.5; the EnemyHani child's 1.2 trigger reports overlaps
		// from farther away.
		Collider(g, 0.5f, true);
		var hani = Obj("EnemyHani", g.transform);
		hani.AddComponent<EnemyHani>();
		Collider(hani, 1.2f, true);
		return e;
	}

	static void MagicRay()
	{
		var g = Obj("MagicRay");
		Add<MagicRay>(g, m => {
			m.mask = 1 << ENEMY_LAYER;
			// The effect starts inactive, with a Magic script on its child.
			m.magicObject = Obj("MagicEffect", g.transform, active: false);
			Obj("Magic", m.magicObject.transform).AddComponent<Magic>();
		});
		// magicButtonObject is not set above, so Add made it as a child with a Button, which Wire
		// now reuses.
		Wire(g.GetComponent<MagicRay>().magicButtonObject, g.GetComponent<MagicRay>(), "PressMagicButton");
	}
}
