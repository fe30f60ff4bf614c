// The host's per-type setups: what a Unity scene or prefab would have set in the inspector and what the code
// looks up beyond the builder's plain objects (array lengths, an index per element, an Animator or a
// UIPanel where the code gets one, popups placed in a scene and hidden until opened).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public partial class Host
{
	void Setups()
	{
		// Popups placed in a scene (builder-made children) are hidden until opened and reused after closing.
		// Roots (scenes, prefabs) stay as they are.
		Player.Setup<BCLayer>(l => {
			if (l.transform.parent == null)
				return;
			l.gameObject.SetActive(false);
			if (l is mLayer)
				((mLayer)l).dontDestroy = true;
		});
		Player.Setup<baseObj>(b => {
			b.IsResourceFromBundle = Bundles;
			Need<Animator>(b.fadePanel);
			b.freeChargeBtns = Size(b.freeChargeBtns, 1);
		});
		Player.Setup<DevelopModeManager>(d => {
			d.isDebugMode = DebugPanel;
			// In developer mode the debug scripts sit on the persistent root, testsc watching the top bar's gold.
			if (DebugPanel) {
				d.gameObject.AddComponent<datatest>();
				d.gameObject.AddComponent<testsc>().label = d.GetComponent<MasterPopUpManager>().goldLabel;
			}
			// The toggles' labels and the buttons sit on the panel.
			d.enableSkipLabel.transform.SetParent(d.debugObj.transform);
			d.enableVideoUnlockLabel.transform.SetParent(d.debugObj.transform);
			foreach (var m in new[] { "enableSkipBtnClick", "UnlockAlbumBtnClick", "dataClearBtnClick", "gainGold", "enableVideoUnlockBtnClick" }) {
				var btn = new GameObject(m);
				btn.transform.SetParent(d.debugObj.transform);
				Wire(btn, d, m);
			}
		});
		// The top bar's buttons, its balance on the gold part and its title on the title part; hidden until a
		// scene's setTopUI shows them.
		Player.Setup<MasterPopUpManager>(m => {
			Array.ForEach(new[] { m.goldObj, m.chargeBtn, m.backBtn, m.titleObj, m.settingBtn }, o => o.SetActive(false));
			Wire(m.chargeBtn, m, "chargeBtnClick");
			Wire(m.backBtn, m, "backBtnClick");
			Wire(m.settingBtn, m, "settingClick");
			m.goldLabel.transform.SetParent(m.goldObj.transform);
			m.titleLabel.transform.SetParent(m.titleObj.transform);
		});
		// The share popups' Twitter button, with its reward label on it; the illustration popups' buttons sit
		// under btns, which a tap on the picture hides.
		Player.Setup<IllustSharePopUp>(p => {
			Wire(p.twitBtn, p, "twitBtnClick");
			p.shareRewardLabel.transform.SetParent(p.twitBtn.transform);
			p.twitBtn.transform.SetParent(p.btns.transform);
		});
		Player.Setup<albumillustpopup>(p => {
			Wire(p.readBtn, p, "readBtnClick");
			p.readBtn.transform.SetParent(p.btns.transform);
		});
		// The special date popup's OK (enter) and buy buttons.
		Player.Setup<dateselectsppopup>(p => {
			Wire(p.okBtn, p, "enterBtnClick");
			Wire(p.buyBtn, p, "buyBtnClick");
		});
		Player.Setup<lookchangesharepopup>(p => {
			Wire(p.twitBtn, p, "twitBtnClick");
			p.twitGoldLabel.transform.SetParent(p.twitBtn.transform);
		});
		// Slot i holds language i's font object: a UIFont (NGUI labels) and a FontBox (uGUI texts) with a
		// font named after the language.
		Player.Setup<DefaultFonts>(d => {
			d.fontObjects = Size(d.fontObjects, TransLanguageManager.languageCount);
			for (int i = 0; i < d.fontObjects.Length; i++) {
				var font = new Font("font_" + (TransLanguageManager.LanguageType)i);
				var go = new GameObject(font.name, typeof(UIFont), typeof(FontBox));
				go.transform.SetParent(d.transform);
				go.GetComponent<UIFont>().dynamicFont = go.GetComponent<FontBox>().font = font;
				d.fontObjects[i] = go;
			}
		});

		// Scenes.
		// The language components with their keys and images: the permission screen's captions (an NGUI label
		// and a uGUI text) and its uGUI image, the intro's game logo (hidden until the code shows it).
		Player.Setup<PermissionManager>(p => {
			Place(p, "touchLabel", typeof(UILabel), typeof(TransLanguageNGUI)).GetComponent<TransLanguage>().TextKey = "PERMISSION_TOUCH";
			Place(p, "permissionText", typeof(Text), typeof(TransLanguageUGUI)).GetComponent<TransLanguage>().TextKey = "PERMISSION_INFO";
			Place(p, "permissionImage", typeof(Image), typeof(TransSpriteUGUI)).GetComponent<TransSprite>().image = Images("permission_image");
		});
		Player.Setup<introManager>(i => {
			i.gameLogo.SetActive(false);
			Need<UI2DSprite>(i.gameLogo);
			Need<TransImageNGUI>(i.gameLogo).image = Images("game_logo");
		});
		// The bundle progress label is part of the loading popup.
		Player.Setup<mainManager>(m => {
			Need<LoadingPopUp>(m.loadingObj);
			m.progress.transform.SetParent(m.loadingObj.transform);
		});
		Player.Setup<datemapManager>(d => {
			d.placeBtn = Size(d.placeBtn, 5);
			d.placeLock = Size(d.placeLock, 5);
		});
		Player.Setup<xcollection>(x => {
			x.veils = Size(x.veils, 5);
			x.puzzles = Size(x.puzzles, 5);
			x.puzzleItemAnims = Size(x.puzzleItemAnims, 5);
			Wire(x.bigPictureBtn, x, "bigPictureBtnClick");
		});
		// A piece's unlock animation is off in the scene until the code enables it, which plays it.
		Player.Setup<Animator>(a => {
			if (Parent<xcollection>(a) != null) {
				a.enabled = false;
				a.defaultState = "unlock";
			}
		});
		// The album: a name per boy, a cell and a lock per boy and IsAlbumUnLock column (boy * 3 + column).
		Player.Setup<albumManager>(a => {
			a.names = Size(a.names, 5);
			a.cells = Size(a.cells, 15);
			a.locks = Size(a.locks, 15);
		});
		Player.Setup<boyselectManager>(b => b.selectItems = Size(b.selectItems, 5));
		Player.Setup<boySelectItem>(i => i.bIdx = Index(i));
		Player.Setup<selectscroll>(s => {
			s.items = Size(s.items, 5);
			s.marks = Size(s.marks, 5);
		});
		Player.Setup<myroomManager>(m => {
			m.toggles = Size(m.toggles, 3);
			m.tags = Size(m.tags, 2);
		});
		// My room's tabs: toggle i shows look list i (basic, date, present), one at a time.
		Player.Setup<UIToggle>(t => {
			var m = Parent<myroomManager>(t);
			if (m == null)
				return;
			var list = new lookList[] { m.basicLooks, m.dateLooks, m.presentLooks }[Index(t)];
			t.group = 1;
			list.gameObject.SetActive(false);
			EventDelegate.Add(t.onChange, () => list.gameObject.SetActive(t.value));
		});
		Player.Setup<tutorialManager>(t => t.tutorialBtns = Size(t.tutorialBtns, 4));
		Player.Setup<storycoverManager>(s => Need<UIInput>(s.InputBox.gameObject));

		// Look lists: one item per catalogue row, of the list's own item class.
		Player.Setup<lookList>(l => l.items = Size(l.items, Catalogue(l is dateLookList ? "dateLookData"
			: l is presentLookList ? "presentLookData" : "basicLookData", 6)));
		Player.Setup<EquipItemManager>(ItemClass);
		// The present list's share and look-change popups are popups of the scene, not of the tab (the festival
		// select popup shares them while the tab is hidden).
		Player.Setup<presentLookList>(l => {
			l.sharePopup.transform.parent = l.transform.parent;
			l.lookChangePopup.transform.parent = l.transform.parent;
		});
		// The preview stage, with its own preview character, is hidden until a press shows it (the previewOn
		// animation).
		Player.Setup<previewManager>(p => {
			p.obj.gameObject.SetActive(false);
			p.prevChar.transform.SetParent(p.obj);
			p.prevChar.isPreview = true;
		});
		// My room's premium packs: the premium package (button and room entry), the date looks (the dress
		// button and the date-looks tab).
		Player.Setup<premiumPopUp>(p => p.itemIDs = p.name == "premiumPop3" || p.name == "premiumPop4"
			? Singleton<ShopManager>.Instance.dateLookData.ConvertAll(d => d.item.ID).ToArray() : new[] { "150001" });

		// Popups.
		Player.Setup<goldchargepopup>(g => {
			g.toggle = Size(g.toggle, 3);
			g.freeChargeBtn = Size(g.freeChargeBtn, 1);
			g.IAPGoldBtn = Size(g.IAPGoldBtn, 3);
			g.IAPitemName = Size(g.IAPitemName, 3);
			g.priceLabel = Size(g.priceLabel, 3);
			g.SNSShareBtn = Size(g.SNSShareBtn, goldchargepopup.shareEventCount);
			g.completeBtn = Size(g.completeBtn, goldchargepopup.shareEventCount);
		});
		// Its tabs: toggle i shows page i (gold packs, free gold, SNS gold), one at a time; a completed
		// button shows once its event is done. The page is found from the toggle, as the popup is a copy.
		Player.Setup<UIToggle>(t => {
			var g = Parent<goldchargepopup>(t);
			if (g == null)
				return;
			int i = Index(t);
			var page = new GameObject("page" + i).transform;
			page.SetParent(g.transform, false);
			var parts = new[] { new object[] { g.IAPGoldBtn, g.IAPitemName, g.priceLabel },
				new object[] { g.freeChargeBtn, g.videoLabel, g.videoPriceLabel },
				new object[] { g.SNSShareBtn, g.completeBtn } }[i];
			foreach (var p in parts)
				foreach (var o in p as System.Collections.IList ?? new[] { p })
					(o as GameObject ?? ((Component)o).gameObject).transform.SetParent(page, false);
			Array.ForEach(i == 2 ? g.completeBtn : new GameObject[0], b => b.SetActive(false));
			page.gameObject.SetActive(false);
			t.group = 2;
			EventDelegate.Add(t.onChange, () => UIToggle.current.transform.parent.Find("page" + Index(UIToggle.current)).gameObject.SetActive(UIToggle.current.value));
		});
		Player.Setup<halloweenselectpopup>(h => {
			h.items = Size(h.items, 5);
			h.priceLabels = Size(h.priceLabels, 5);
			h.names = Size(h.names, 5);
			h.pictures = Size(h.pictures, 5);
			h.locks = Size(h.locks, 5);
		});
		Player.Setup<answerbuypopup>(a => a.items = Size(a.items, Catalogue("answerData", 5)));
		// An answer row has one buy button: the row's own is its button set's.
		Player.Setup<answerItem>(a => a.button.buyBtn = a.buyBtn);
		Player.Setup<likecheckpopup>(l => l.mIcon = Size(l.mIcon, 5));
		Player.Setup<likecheckManIcon>(i => {
			i.BIdx = Index(i);
			Need<Animator>(i.gameObject);
		});
		Player.Setup<announcepopup>(a => Need<UIPanel>(a.gameObject));

		// The story scene.
		Player.Setup<CharacterPool>(p => p.characters = Size(p.characters, 7));
		// The pool's characters, by chIdx; a character field elsewhere (a slot, a focus wrapper) is empty in
		// the scene, so the builder's stand-in is hidden.
		Player.Setup<Character>(c => {
			if (Parent<CharacterPool>(c) != null)
				c.chIdx = Index(c);
			else
				c.gameObject.SetActive(false);
		});
		Player.Setup<CharacterObj>(c => {
			c.positions = Size(c.positions, 3);
			c.anims = Size(c.anims, 3);
		});
		Player.Setup<ColorObj>(c => Need<Animator>(c.gameObject));
		Player.Setup<Choice>(c => {
			c.ChoiceLabels = Size(c.ChoiceLabels, 3);
			c.ChoiceBtn = Size(c.ChoiceBtn, 3);
			c.normalBtnSpriteName = "choice_btn";
			c.answerBtnSpriteName = "choice_btn_answer";
		});
		// The heart's label shows and hides with it.
		Player.Setup<StoryObj>(s => s.heartLabel.transform.SetParent(s.heartup.transform));
		Player.Setup<UIButton>(b => {
			if (Parent<Choice>(b) != null)
				Need<UISprite>(b.gameObject);
		});
	}

	/// <summary>
	/// The builder makes the items of a look list with the field's class (EquipItemManager); the list's own
	/// item class takes its place.
	/// </summary>
	static void ItemClass(EquipItemManager c)
	{
		var list = Parent<lookList>(c);
		if (list == null || c.GetType() != typeof(EquipItemManager))
			return;
		Type t = typeof(basicLookItem);
		if (list is tutorialLookList)
			t = typeof(tutorialLookItem);
		else if (list is dateLookList)
			t = typeof(dateLookItem);
		else if (list is presentLookList)
			t = typeof(presentLookItem);
		// The children made for the plain item's fields go; the builder makes them again for the new one.
		var kids = new List<GameObject>();
		foreach (Transform k in c.transform)
			kids.Add(k.gameObject);
		kids.ForEach(UnityEngine.Object.DestroyImmediate);
		var item = (EquipItemManager)c.gameObject.AddComponent(t);
		int i = list.items.IndexOf(c);
		if (i >= 0)
			list.items[i] = item;
		UnityEngine.Object.DestroyImmediate(c);
	}

	/// <summary>
	/// The index of a builder-made array element, from its object name "field[i]".
	/// </summary>
	static int Index(Component c)
	{
		string n = c.gameObject.name;
		int a = n.LastIndexOf('['), b = n.LastIndexOf(']');
		int i;
		return a >= 0 && b > a && int.TryParse(n.Substring(a + 1, b - a - 1), out i) ? i : 0;
	}

	static T[] Size<T>(T[] a, int n)
	{
		if (a == null)
			a = new T[0];
		if (a.Length < n)
			Array.Resize(ref a, n);
		return a;
	}

	static List<T> Size<T>(List<T> l, int n)
	{
		if (l == null)
			l = new List<T>();
		while (l.Count < n)
			l.Add(default(T));
		return l;
	}

	static T Parent<T>(Component c) where T : Component
	{
		return c.transform.parent == null ? null : c.transform.parent.GetComponent<T>();
	}

	/// <summary>
	/// The component the code gets from that object (added when missing).
	/// </summary>
	static T Need<T>(GameObject go) where T : Component
	{
		var x = go.GetComponent<T>();
		return x != null ? x : go.AddComponent<T>();
	}

	/// <summary>
	/// A scene object under parent with those components, so that the values set on them are in place before
	/// their Awake, as a scene's are.
	/// </summary>
	static GameObject Place(Component parent, string name, params Type[] types)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (var t in types)
			go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// An image per language, slot i from global/res/(language i)/; empty where that language has none.
	/// </summary>
	static Sprite[] Images(string name)
	{
		return Enumerable.Range(0, TransLanguageManager.languageCount)
			.Select(i => Resources.Load<Sprite>("global/res/" + (TransLanguageManager.LanguageType)i + "/" + name)).ToArray();
	}

	/// <summary>
	/// A button on go whose click runs target's handler, as the inspector wires it.
	/// </summary>
	static void Wire(GameObject go, MonoBehaviour target, string handler)
	{
		Need<UIButton>(go).onClick.Add(new EventDelegate(target, handler));
	}

	/// <summary>
	/// The number of rows of a ShopManager catalogue list, or n when there is none.
	/// </summary>
	static int Catalogue(string list, int n)
	{
		var rows = Get(Singleton<ShopManager>.Instance, list) as System.Collections.ICollection;
		return rows != null && rows.Count > 0 ? rows.Count : n;
	}
}
