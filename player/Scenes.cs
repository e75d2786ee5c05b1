/*
 * Builds each of the game's four scenes when the engine's scene loader asks for it, and registers
 * every prefab the scripts load, making objects and filling script fields through Builder. The
 * three larger scene builders add their script with AddComponent and set the fields that need
 * special parts or names by hand. They then call Builder.Fill, which fills only fields still
 * unset, so the hand-set ones survive. After Fill they add tweens, wire onFinished callbacks,
 * reparent objects or hide them. The static constructor puts the list lengths into Builder.counts
 * before any of this runs.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's four scenes and its prefabs, built in code (no scene files, no art: sprites are
/// names only). Scene 0 StartMenu, 1 Opening, 2 the loader, 3 GameMain.
/// </summary>
public static class Scenes
{
	public static readonly string[] names = { "StartMenu", "Opening", "Loading", "GameMain" };

	/// <summary>
	/// This runs before any Scenes method, so these lengths are in Builder.counts before the first
	/// Fill. Keys are "Type.field", as CreateMany looks them up, and any other list gets
	/// Builder.DefaultCount. For example, UITop.btnTPList gets 5 tweens, named btnTPList01 to
	/// btnTPList05.
	/// </summary>
	static Scenes()
	{
		Builder.counts["StartMenu.titleTextList"] = 2;
		Builder.counts["StartMenu.titleEffectList"] = 3;
		Builder.counts["StartMenu.buildingList01"] = 2;
		Builder.counts["StartMenu.buildingList02"] = 2;
		Builder.counts["StartMenu.buildingList03"] = 2;
		Builder.counts["Opening.charBack"] = 2;
		Builder.counts["UITop.btnTPList"] = 5;
		Builder.counts["TutorialPopup.tutorialObjList"] = 11;
		Builder.counts["ChangeLanguagePopup.btnLanguageArr"] = 15;
		Builder.counts["ChangeLanguagePopup.btnLanguageLabelArr"] = 15;
		Builder.counts["ChangeLanguagePopup.btnLanguageSelectedArr"] = 15;
		Builder.counts["CollectionPopup.itemLabelArr"] = 24;
		Builder.counts["CollectionPopup.newSpriteArr"] = 24;
	}

	/// <summary>The engine's scene loader: builds scene n and returns its name.</summary>
	public static string Build(int index)
	{
		// Indices outside 0 to 3 throw before names is read, so names[index] is always in range
		// here.
		switch (index)
		{
			case 0: BuildStartMenu(); break;
			case 1: BuildOpening(); break;
			case 2: BuildLoading(); break;
			case 3: BuildGameMain(); break;
			default: throw new ArgumentOutOfRangeException("index", "no scene " + index);
		}
		return names[index];
	}

	/// <summary>
	/// StartMenu, Opening and GameMain use this pair: a top "UI Root" object with a "PopupRoot"
	/// child, which is handed to the scene script as m_popupUIRoot.
	/// </summary>
	private static GameObject Root(out GameObject popupRoot)
	{
		GameObject root = Builder.Child(null, "UI Root");
		popupRoot = Builder.Child(root, "PopupRoot");
		return root;
	}

	private static void BuildStartMenu()
	{
		GameObject popupRoot;
		GameObject root = Root(out popupRoot);
		// AddComponent is used rather than Builder.Add so Fill does not run yet. m_popupUIRoot,
		// mainCam and btnStart are set first, and the later Fill, which skips set fields, keeps
		// them.
		StartMenu menu = Builder.Child(root, "StartMenu").AddComponent<StartMenu>();
		menu.m_popupUIRoot = popupRoot;
		menu.mainCam = Builder.Make<Camera>(root, "Camera");
		menu.btnStart = Builder.Child(menu.gameObject, "btnStart");
		Builder.Add<UISprite>(menu.btnStart);
		TweenPosition btnTP = Builder.Add<TweenPosition>(menu.btnStart);
		// Builder.Add leaves every tweener disabled, so this start button's tween is turned back
		// on; when it finishes it calls StartMenu.OnFinishedBtnStart.
		btnTP.enabled = true;
		Builder.OnFinished(btnTP, menu, "OnFinishedBtnStart");
		Builder.Add<Animation>(menu.btnStart);
		Builder.Fill(menu);
		menu.versionLabel.text = "1.0.0";
		// From the static constructor's counts, titleTextList holds two sprites and
		// titleEffectList holds three.
		foreach (UISprite title in menu.titleTextList)
		{
			Builder.Add<TweenPosition>(title.gameObject);
			Builder.Add<TweenScale>(title.gameObject);
		}
		foreach (UISprite effect in menu.titleEffectList)
		{
			Builder.Add<TweenAlpha>(effect.gameObject);
			Builder.Add<TweenScale>(effect.gameObject);
		}
	}

	private static void BuildOpening()
	{
		GameObject popupRoot;
		GameObject root = Root(out popupRoot);
		Opening opening = Builder.Child(root, "Opening").AddComponent<Opening>();
		opening.m_popupUIRoot = popupRoot;
		opening.m_background = Builder.Make<UISprite>(opening.gameObject, "m_background");
		opening.m_backgroundTP = Builder.Add<TweenPosition>(opening.m_background.gameObject);
		opening.character = Builder.Make<UISprite>(opening.gameObject, "character");
		Builder.Add<CharacterAnimation>(opening.character.gameObject);
		opening.storyLabel = Builder.Make<UILabel>(opening.gameObject, "storyLabel");
		Builder.Add<TypewriterEffect>(opening.storyLabel.gameObject);
		Builder.Fill(opening);
		// Fill made skipLabel a direct child of the Opening object; it is moved under btnSkip once
		// both exist.
		opening.skipLabel.transform.parent = opening.btnSkip.transform;
		// charBack is a list of two bare objects, so each one gets its sprite and tweens here and
		// starts hidden.
		foreach (GameObject back in opening.charBack)
		{
			Builder.Add<UISprite>(back);
			Builder.Add<TweenPosition>(back);
			Builder.Add<TweenAlpha>(back);
			back.SetActive(false);
		}
		opening.clickLabel.gameObject.SetActive(false);
	}

	private static void BuildLoading()
	{
		// Loading gets no PopupRoot, and Builder.Make fills its fields right away.
		GameObject root = Builder.Child(null, "UI Root");
		Builder.Make<Loading>(root, "Loading");
	}

	private static void BuildGameMain()
	{
		GameObject popupRoot;
		GameObject root = Root(out popupRoot);
		GameMain main = Builder.Child(root, "GameMain").AddComponent<GameMain>();
		main.m_popupUIRoot = popupRoot;

		GameObject office = Builder.Child(main.gameObject, "Office");
		// This list is set by hand and is not empty, so the later Fill leaves it alone.
		main.deskList = new System.Collections.Generic.List<Desk>();
		for (int grade = 1; grade <= 12; grade++)
		{
			// Desks are added in grade order, Desk01 to Desk12, so list index i holds grade i + 1.
			// Each pile starts hidden because the desk has no work yet.
			Desk desk = Builder.Make<Desk>(office, string.Format("Desk{0:00}", grade));
			desk.grade = (eGrade)grade;
			desk.workPileSprite.gameObject.SetActive(false);
			main.deskList.Add(desk);
		}
		main.characterList = new System.Collections.Generic.List<Character>();
		for (int grade = 1; grade <= 11; grade++)
		{
			// CharacterAnimation stays idle until a script sets its namePrefix, because its Update
			// returns while the prefix is empty.
			GameObject go = CharacterObject(office, string.Format("Character{0:00}", grade), grade);
			Character character = go.AddComponent<Character>();
			character.grade = (eGrade)grade;
			Builder.Fill(character);
			DecorateCharacter(character);
			// The icons show only when a state calls for them.
			foreach (UISprite icon in new[] { character.helpSprite, character.eventSprite, character.sleepSprite, character.fireEffectSprite }) icon.gameObject.SetActive(false);
			main.characterList.Add(character);
		}
		// The player's character takes the grade 1 look and the employer the grade 12 look.
		main.myCharcter = CharacterObject(office, "MyCharacter", 1).AddComponent<MyCharacter>();
		Builder.Fill(main.myCharcter);
		DecorateCharacter(main.myCharcter);
		main.employerChar = Builder.Add<EmployerCharacter>(CharacterObject(office, "EmployerCharacter", 12));
		// The secretary takes the grade 0 look and is not filled; only its m_text label is made,
		// with two tweens, and it starts hidden.
		main.secretaryChar = CharacterObject(office, "SecretaryCharacter", 0).AddComponent<SecretaryCharacter>();
		main.secretaryChar.m_text = Builder.Make<UILabel>(main.secretaryChar.gameObject, "m_text");
		Builder.Add<TweenPosition>(main.secretaryChar.m_text.gameObject);
		Builder.Add<TweenAlpha>(main.secretaryChar.m_text.gameObject);
		main.secretaryChar.m_text.gameObject.SetActive(false);

		GameObject alertObj = Builder.Child(main.gameObject, "AlertObj");
		Builder.Add<UISprite>(alertObj);
		TweenAlpha alertTA = Builder.Add<TweenAlpha>(alertObj);
		Builder.Add<TweenPosition>(alertObj);
		// Both alert tweens start disabled. When the alpha tween finishes it calls
		// GameMain.OnFinishedAlertObj.
		Builder.OnFinished(alertTA, main, "OnFinishedAlertObj");
		main.alertLabel = Builder.Make<UILabel>(alertObj, "alertLabel");

		main.uiTop = Builder.Make<UITop>(main.gameObject, "UITop");
		string[] topButtons = { "Setting", "GoldPlus", "Volunteer", "Ranking", "Camera" };
		for (int i = 0; i < topButtons.Length; i++)
		{
			// The i-th tween of btnTPList calls the i-th name; for example, btnTPList02 calls
			// OnFinishedClickGoldPlus.
			Builder.OnFinished(main.uiTop.btnTPList[i], main.uiTop, "OnFinishedClick" + topButtons[i]);
		}
		main.m_weatherEffectGroup = Builder.Child(main.gameObject, "m_weatherEffectGroup");
		// This array is set by hand with five effects named the way Fill would name them, so Fill
		// skips it.
		main.m_weatherEffectArr = new JEWeatherAnimation[5];
		for (int i = 0; i < main.m_weatherEffectArr.Length; i++)
		{
			main.m_weatherEffectArr[i] = Builder.Make<JEWeatherAnimation>(main.m_weatherEffectGroup, string.Format("m_weatherEffectArr{0:00}", i + 1));
		}
		// Fill runs last so every field set above is kept and only the rest of GameMain gets fresh
		// children.
		Builder.Fill(main);
		// Clear weather until the first roll says otherwise.
		main.m_weatherGroup.SetActive(false);
		main.m_weatherBackground.gameObject.SetActive(false);
		main.m_weatherEffectGroup.SetActive(false);
	}

	// A character's object: its sprite (named after the grade's look), its frame animation and
	// its touch collider.
	private static GameObject CharacterObject(GameObject parent, string name, int grade)
	{
		GameObject go = Builder.Child(parent, name);
		// Builder.Add first names the sprite after its object, and this line overrides that; for
		// example, grade 3 gives "Character_03_01_1".
		Builder.Add<UISprite>(go).spriteName = string.Format("Character_{0:00}_01_1", grade);
		Builder.Add<CharacterAnimation>(go);
		Builder.Add<BoxCollider>(go);
		return go;
	}

	// The pooled exp and money popups move and fade; the hard-work sprites call back when done.
	private static void DecorateCharacter(CharacterBase character)
	{
		foreach (GameObject obj in character.expAniList) DecorateGainAni(obj);
		foreach (GameObject obj in character.moneyAniList) DecorateGainAni(obj);
		foreach (UISprite sprite in character.hardWorkAniList)
		{
			Builder.Add<TweenAlpha>(sprite.gameObject);
			// Only the position tween reports back, calling the character's OnFinishedHardWorkAni;
			// the alpha tween beside it has no callback.
			Builder.OnFinished(Builder.Add<TweenPosition>(sprite.gameObject), character, "OnFinishedHardWorkAni");
			sprite.gameObject.SetActive(false);
		}
	}

	private static void DecorateGainAni(GameObject obj)
	{
		Builder.Add<TweenPosition>(obj);
		Builder.Add<TweenAlpha>(Builder.Make<UISprite>(obj, "Icon").gameObject);
		Builder.Add<TweenAlpha>(Builder.Make<UILabel>(obj, "Label").gameObject);
		obj.SetActive(false);
	}

	/// <summary>Registers every prefab the scripts load: Prefabs/&lt;Type&gt;.</summary>
	public static void RegisterPrefabs()
	{
		// The popups below use PopupPrefab, which registers each one the same way under "Prefabs/"
		// plus the type name.
		Builder.Prefab<SoundManager>("Prefabs/SoundManager");
		Type[] plain =
		{
			typeof(AdventureChargePopup), typeof(AdventureConfirmPopup), typeof(CommonPopup),
			typeof(EventStoryPopup), typeof(FeverTimePopup), typeof(GameEndPopup), typeof(NotiPopup), typeof(PartTimeJobPopup),
			typeof(PromotionFailPopup), typeof(PromotionPopup), typeof(PromotionSuccessPopup), typeof(RankingPopup),
			typeof(ScreenShotPopup), typeof(SettingPopup), typeof(UpgradePopup), typeof(WaitingPopup), typeof(ChangeLanguagePopup),
		};
		foreach (Type type in plain) PopupPrefab(type);

		AdventurePopup adventure = (AdventurePopup)PopupPrefab(typeof(AdventurePopup));
		Builder.Add<TypewriterEffect>(adventure.descLabel01.gameObject);
		Builder.Add<TypewriterEffect>(adventure.descLabel02.gameObject);

		CollectionPopup collection = (CollectionPopup)PopupPrefab(typeof(CollectionPopup));
		// Builder named each sprite after its object (newSpriteArr01 and so on); all 24 then share
		// the one "New" sprite.
		foreach (UISprite sprite in collection.newSpriteArr) sprite.spriteName = "New";

		ResultPopup result = (ResultPopup)PopupPrefab(typeof(ResultPopup));
		Builder.Add<TweenAlpha>(result.sharePopupObj);

		TutorialPopup tutorial = (TutorialPopup)PopupPrefab(typeof(TutorialPopup));
		// tutorialObjList has eleven pages from the counts. Pages 8 and 11, which are i = 7 and
		// 10, also get a picture and five end texts.
		for (int i = 0; i < tutorial.tutorialObjList.Count; i++)
		{
			GameObject page = tutorial.tutorialObjList[i];
			for (int j = 1; j <= 4; j++) Builder.Make<UILabel>(page, string.Format("Text{0:00}", j));
			if (i + 1 == 8 || i + 1 == 11)
			{
				Builder.Make<UISprite>(page, "Picture");
				for (int j = 1; j <= 5; j++) Builder.Make<UISprite>(page, string.Format("EndText{0:00}", j));
			}
		}
		// Eight page numbers, Num01 to Num08, are made under pagingObj, each with a sprite and a
		// collider.
		for (int i = 1; i <= 8; i++)
		{
			GameObject num = Builder.Child(tutorial.pagingObj, string.Format("Num{0:00}", i));
			Builder.Add<UISprite>(num);
			Builder.Add<BoxCollider>(num);
		}

		ListPopup(typeof(SettingDetailPopup), typeof(SettingDetailItem));
		// A credits row's two icons sit in its goldIcon group, shown only on title rows.
		SettingDetailItem credit = ((GameObject)Resources.Load("Prefabs/SettingDetailItem")).GetComponent<SettingDetailItem>();
		credit.goldIcon1.transform.parent = credit.goldIcon.transform;
		credit.goldIcon2.transform.parent = credit.goldIcon.transform;
		ListPopup(typeof(ShopPopup), typeof(ShopPopupItem));
		ListPopup(typeof(TutorialViewPopup), typeof(TutorialViewItem));
		ListPopup(typeof(UpgradeViewPopup), typeof(UpgradeViewItem));
	}

	/// <summary>
	/// The object is named after the type and registered as "Prefabs/" plus that name. Because of
	/// the cast, every type passed in must derive from UIBase.
	/// </summary>
	private static UIBase PopupPrefab(Type type)
	{
		GameObject go = new GameObject(type.Name);
		Resources.Register("Prefabs/" + type.Name, go);
		return (UIBase)Builder.Add(go, type);
	}

	// A list popup's scrollViewItem holds its item prefab, registered beside it.
	private static void ListPopup(Type popupType, Type itemType)
	{
		// The item prefab is built and registered first, so it already exists when the popup is
		// pointed at it.
		GameObject item = new GameObject(itemType.Name);
		Resources.Register("Prefabs/" + itemType.Name, item);
		Builder.Add(item, itemType);
		GameObject popup = new GameObject(popupType.Name);
		Resources.Register("Prefabs/" + popupType.Name, popup);
		// AddComponent skips Fill, so scrollViewItem can be set to the item prefab first.
		// Builder.Add then finds this same component and fills only its other fields, rather than
		// making a fresh scrollViewItem child.
		Component c = popup.AddComponent(popupType);
		popupType.GetField("scrollViewItem").SetValue(c, item);
		Builder.Add(popup, popupType);
	}
}
