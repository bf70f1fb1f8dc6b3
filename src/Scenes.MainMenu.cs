/*
 * Registers the MainMenu scene and the view factories for the main-menu screens. The scene builder
 * creates the intent handler, the map with per-stage friend avatars and the daily bonus panel,
 * then shows MainMenu. Each views entry builds one screen's objects and assigns the fields and
 * button handlers its component uses. Counts follow the data: stage buttons and avatar groups
 * follow GameConfig.levelOfStages, level buttons its largest entry, and quest rows the current
 * quest count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    static void RegisterMainMenu()
    {
        // A local helper: creates a root object holding menu M and a ButtonBack wired to that
        // menu's OnBackPressed.
        M Root<M>(string n) where M : Menu
        {
            M m = Make(n).AddComponent<M>();
            Btn("ButtonBack", m.transform, m.OnBackPressed);
            return m;
        }

        SceneManager.Register("MainMenu", () =>
        {
            EnsureShared();
            GameObject handler = Make("MainMenuIntentHandler");
            handler.AddComponent<MainMenuIntentHandler>();
            // The handler object is activated only after its component is added.
            handler.SetActive(true);

            // Map: 3 friend avatars a stage, hidden until an image loads.
            GameObject map = Make("MapMenu");
            MapMenuSocial social = map.AddComponent<MapMenuSocial>();
            social.StageAvatars = new FriendAvatars[GameConfig.Instance.levelOfStages.Length];
            for (int s = 0; s < social.StageAvatars.Length; s++)
            {
                // Object names are 1-based: index 0 becomes Stage1 and Avatar1.
                FriendAvatars fa = Add<FriendAvatars>("Stage" + (s + 1), map.transform);
                fa.avatars = new AvatarImage[3];
                for (int a = 0; a < 3; a++)
                {
                    AvatarImage ai = Add<AvatarImage>("Avatar" + (a + 1), fa.transform);
                    ai.avatar = Add<Image>("Image", ai.transform);
                    ai.gameObject.SetActive(false);
                    fa.avatars[a] = ai;
                }
                social.StageAvatars[s] = fa;
            }
            // The map is activated only after every avatar group is built and assigned.
            map.SetActive(true);

            GameObject daily = Make("DailyBonusPanel");
            DailyBonusPanel panel = daily.AddComponent<DailyBonusPanel>();
            Btn("Button", daily.transform, panel.ShowDialogFromMapMenu);
            daily.SetActive(true);

            MainMenu.Show();
        });

        views[typeof(MainMenu)] = () =>
        {
            GameObject root = Make("MainMenu");
            MainMenu m = root.AddComponent<MainMenu>();
            Transform r = root.transform;

            TopBarMenu top = Add<TopBarMenu>("TopBar", r);
            // The top bar buttons get null handlers; they are only created and referenced here.
            top.buttonLeft = Btn("ButtonLeft", top.transform, null);
            top.buttonRuby = Btn("ButtonRuby", top.transform, null);
            top.buttonGold = Btn("ButtonGold", top.transform, null);
            top.textGold = Text("TextGold", top.transform);
            top.textRuby = Text("TextRuby", top.transform);
            m.topBarMenu = top;
            // This panel is assigned by field name through Set rather than by a direct field
            // assignment.
            Set(m, "firstTimePurchasePanel", Add<FirstTimePurchasePanel>("FirstTimePurchasePanel", r));

            QuestPanel qp = Add<QuestPanel>("QuestPanel", r);
            Btn("ButtonQuest", qp.transform, qp.OpenQuestMenu);
            qp.questNotification = Make("Notification", qp.transform);
            Text("Text", qp.questNotification.transform);
            m.questPanel = qp;

            ButtonGauntletStatus g = Add<ButtonGauntletStatus>("InfinityPanel", r);
            Btn("Button", g.transform, g.OnClick);
            m.infinityPanel = g;

            // One button per stage. Copying i into stage gives each lambda its own number;
            // capturing i itself would leave every button seeing the final loop value.
            for (int i = 1; i <= GameConfig.Instance.levelOfStages.Length; i++)
            {
                int stage = i;
                Btn("ButtonStage" + stage, r, () => m.OnStageButtonClick(stage));
            }
            Btn("ButtonShop", r, m.OnShopButtonClick);
            Btn("ButtonCinema", r, m.OnCinemaButtonClick);
            Btn("ButtonEquip", r, m.OnEquipButtonClick);
            return root;
        };

        views[typeof(StageMenu)] = () =>
        {
            StageMenu m = Root<StageMenu>("StageMenu");
            m.textStage = Text("TextStage", m.transform);
            // One StageMenu serves every stage, so it gets as many level buttons as the largest
            // entry in levelOfStages. Example: {10, 12, 8} gives Level1 to Level12.
            int max = 0;
            foreach (int c in GameConfig.Instance.levelOfStages)
                max = System.Math.Max(max, c);
            m.levelButtons = new Button[max];
            m.levelStars = new TextMeshProUGUI[max];
            for (int i = 0; i < max; i++)
            {
                int level = i + 1;
                // level is copied per iteration for the same capture reason as the stage buttons.
                m.levelButtons[i] = Btn("Level" + level, m.transform, () => m.OnLevelButtonClick(level));
                m.levelStars[i] = Text("Stars", m.levelButtons[i].transform);
            }
            return m.gameObject;
        };

        views[typeof(EquipMenu)] = () =>
        {
            EquipMenu m = Root<EquipMenu>("EquipMenu");
            m.shopPanel = Make("ShopPanel", m.transform);
            m.equipPanel = Make("EquipPanel", m.transform);
            m.textLevel = Text("TextLevel", m.equipPanel.transform);
            m.buttonPlay = Btn("ButtonPlay", m.equipPanel.transform, m.Play);
            return m.gameObject;
        };

        views[typeof(Cinema)] = () => Root<Cinema>("Cinema").gameObject;
        views[typeof(BankMenu)] = () => Root<BankMenu>("BankMenu").gameObject;

        views[typeof(SettingMenu)] = () => Root<SettingMenu>("SettingMenu").gameObject;
        views[typeof(ExitMenu)] = () =>
        {
            // ExitMenu and the menus below skip Root and get their own buttons; No, and Ok further
            // down, are bound to OnBackPressed.
            ExitMenu m = Make("ExitMenu").AddComponent<ExitMenu>();
            Btn("ButtonYes", m.transform, m.OnYesClick);
            Btn("ButtonNo", m.transform, m.OnBackPressed);
            return m.gameObject;
        };

        views[typeof(UnlockBonusFeaturesMenu)] = () =>
        {
            UnlockBonusFeaturesMenu m = Make("UnlockBonusFeaturesMenu").AddComponent<UnlockBonusFeaturesMenu>();
            Btn("ButtonOk", m.transform, m.OnBackPressed);
            return m.gameObject;
        };

        views[typeof(DailyBonusMenu)] = () =>
        {
            DailyBonusMenu m = Make("DailyBonusMenu").AddComponent<DailyBonusMenu>();
            m.textDay = Text("TextDay", m.transform);
            m.textReward = Text("TextReward", m.transform);
            Btn("ButtonClaim", m.transform, m.OnClaimClick);
            return m.gameObject;
        };

        views[typeof(QuestRewardPopup)] = () =>
        {
            QuestRewardPopup p = Make("QuestRewardPopup").AddComponent<QuestRewardPopup>();
            p.backGround = Add<Image>("BackGround", p.transform);
            // The background is black at 0.8 alpha.
            p.backGround.color = new Color(0, 0, 0, 0.8f);
            p.animatorGold = Add<Animator>("GoldReward", p.transform);
            p.textGold = Text("Text", p.animatorGold.transform);
            p.animatorRuby = Add<Animator>("RubyReward", p.transform);
            p.textRuby = Text("Text", p.animatorRuby.transform);
            return p.gameObject;
        };

        views[typeof(QuestMenu)] = () =>
        {
            QuestMenu m = Root<QuestMenu>("QuestMenu");
            Transform content = Make("Content", m.transform).transform;
            // The row count is fixed from the quest count when the view is built, and
            // QuestMenu.Refresh later indexes quests through these rows.
            m.rows = new ListQuestItem[GameQuestManager.Instance.quests.Count];
            for (int i = 0; i < m.rows.Length; i++)
            {
                ListQuestItem row = Add<ListQuestItem>("Quest" + i, content);
                Transform t = row.transform;
                row.Index = i;
                row.textNumber = Text("Number", t);
                row.icon = Add<Image>("Icon", t);
                // The row's title, completed text, progress slider and claim button are assigned
                // by field name through Set.
                Set(row, "_title", Text("Title", t));
                Set(row, "_completed", Text("Completed", t));
                Set(row, "_progress", Add<Slider>("Progress", t));
                // row is declared inside the loop, so each claim button's lambda reports its own
                // row.
                Button claim = Btn("ButtonClaim", t, () => m.OnClaimClick(row));
                Text("Text", claim.transform);
                Set(row, "_claim", claim);
                row.rewardPanel = Make("Rewards", t);
                row.goldReward = Make("Gold", row.rewardPanel.transform);
                Text("Text", row.goldReward.transform);
                row.rubyReward = Make("Ruby", row.rewardPanel.transform);
                Text("Text", row.rubyReward.transform);
                m.rows[i] = row;
            }
            // The reward popup comes from its own factory and is parented under the quest menu, so
            // it is built along with the menu.
            GameObject popup = views[typeof(QuestRewardPopup)]();
            popup.transform.SetParent(m.transform);
            m.rewardPopup = popup.GetComponent<QuestRewardPopup>();
            return m.gameObject;
        };
    }
}
