using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    static void RegisterMainMenu()
    {
        // Children are switched on; a root stays inactive until its scene or menu opens it.
        GameObject Go(string n, Transform p) { GameObject g = Make(n, p); g.SetActive(true); return g; }
        C Comp<C>(string n, Transform p) where C : Component { C c = Add<C>(n, p); c.gameObject.SetActive(true); return c; }
        Button Bt(string n, Transform p, UnityAction a) { Button b = Btn(n, p, a); b.gameObject.SetActive(true); return b; }
        TextMeshProUGUI Tx(string n, Transform p) { TextMeshProUGUI t = Text(n, p); t.gameObject.SetActive(true); return t; }
        M Root<M>(string n) where M : Menu
        {
            M m = Make(n).AddComponent<M>();
            Bt("ButtonBack", m.transform, m.OnBackPressed);
            return m;
        }

        SceneManager.Register("MainMenu", () =>
        {
            EnsureShared();
            GameObject handler = Make("MainMenuIntentHandler");
            handler.AddComponent<MainMenuIntentHandler>();
            handler.SetActive(true);

            // Map: 3 stages of 3 friend avatars, hidden until an image loads.
            GameObject map = Make("MapMenu");
            MapMenuSocial social = map.AddComponent<MapMenuSocial>();
            social.StageAvatars = new FriendAvatars[3];
            for (int s = 0; s < 3; s++)
            {
                FriendAvatars fa = Comp<FriendAvatars>("Stage" + (s + 1), map.transform);
                fa.avatars = new AvatarImage[3];
                for (int a = 0; a < 3; a++)
                {
                    AvatarImage ai = Add<AvatarImage>("Avatar" + (a + 1), fa.transform);
                    ai.avatar = Comp<Image>("Image", ai.transform);
                    ai.gameObject.SetActive(false);
                    fa.avatars[a] = ai;
                }
                social.StageAvatars[s] = fa;
            }
            map.SetActive(true);

            GameObject daily = Make("DailyBonusPanel");
            DailyBonusPanel panel = daily.AddComponent<DailyBonusPanel>();
            Bt("Button", daily.transform, panel.ShowDialogFromMapMenu);
            daily.SetActive(true);

            MainMenu.Show();
        });

        views[typeof(MainMenu)] = () =>
        {
            GameObject root = Make("MainMenu");
            MainMenu m = root.AddComponent<MainMenu>();
            Transform r = root.transform;

            TopBarMenu top = Comp<TopBarMenu>("TopBar", r);
            top.buttonLeft = Bt("ButtonLeft", top.transform, null);
            top.buttonRuby = Bt("ButtonRuby", top.transform, null);
            top.buttonGold = Bt("ButtonGold", top.transform, null);
            top.textGold = Tx("TextGold", top.transform);
            top.textRuby = Tx("TextRuby", top.transform);
            m.topBarMenu = top;
            Set(m, "firstTimePurchasePanel", Comp<FirstTimePurchasePanel>("FirstTimePurchasePanel", r));

            QuestPanel qp = Comp<QuestPanel>("QuestPanel", r);
            Bt("ButtonQuest", qp.transform, qp.OpenQuestMenu);
            qp.questNotification = Go("Notification", qp.transform);
            Tx("Text", qp.questNotification.transform);
            m.questPanel = qp;

            ButtonGauntletStatus g = Comp<ButtonGauntletStatus>("InfinityPanel", r);
            Bt("Button", g.transform, g.OnClick);
            m.infinityPanel = g;

            for (int i = 1; i <= GameConfig.Instance.levelOfStages.Length; i++)
            {
                int stage = i;
                Bt("ButtonStage" + stage, r, () => m.OnStageButtonClick(stage));
            }
            Bt("ButtonShop", r, m.OnShopButtonClick);
            Bt("ButtonCinema", r, m.OnCinemaButtonClick);
            Bt("ButtonEquip", r, m.OnEquipButtonClick);
            return root;
        };

        views[typeof(StageMenu)] = () =>
        {
            StageMenu m = Root<StageMenu>("StageMenu");
            m.textStage = Tx("TextStage", m.transform);
            int max = 0;
            foreach (int c in GameConfig.Instance.levelOfStages)
                max = System.Math.Max(max, c);
            m.levelButtons = new Button[max];
            m.levelStars = new TextMeshProUGUI[max];
            for (int i = 0; i < max; i++)
            {
                int level = i + 1;
                m.levelButtons[i] = Bt("Level" + level, m.transform, () => m.OnLevelButtonClick(level));
                m.levelStars[i] = Tx("Stars", m.levelButtons[i].transform);
            }
            return m.gameObject;
        };

        views[typeof(EquipMenu)] = () =>
        {
            EquipMenu m = Root<EquipMenu>("EquipMenu");
            m.shopPanel = Go("ShopPanel", m.transform);
            m.equipPanel = Go("EquipPanel", m.transform);
            m.textLevel = Tx("TextLevel", m.equipPanel.transform);
            m.buttonPlay = Bt("ButtonPlay", m.equipPanel.transform, m.Play);
            return m.gameObject;
        };

        views[typeof(Cinema)] = () => Root<Cinema>("Cinema").gameObject;
        views[typeof(BankMenu)] = () => Root<BankMenu>("BankMenu").gameObject;

        views[typeof(SettingMenu)] = () =>
        {
            SettingMenu m = Root<SettingMenu>("SettingMenu");
            m.musicSwitch = Comp<Switch>("MusicSwitch", m.transform);
            m.soundSwitch = Comp<Switch>("SoundSwitch", m.transform);
            return m.gameObject;
        };

        views[typeof(ExitMenu)] = () =>
        {
            ExitMenu m = Make("ExitMenu").AddComponent<ExitMenu>();
            Bt("ButtonYes", m.transform, m.OnYesClick);
            Bt("ButtonNo", m.transform, m.OnBackPressed);
            return m.gameObject;
        };

        views[typeof(UnlockBonusFeaturesMenu)] = () =>
        {
            UnlockBonusFeaturesMenu m = Make("UnlockBonusFeaturesMenu").AddComponent<UnlockBonusFeaturesMenu>();
            Bt("ButtonOk", m.transform, m.OnBackPressed);
            return m.gameObject;
        };

        views[typeof(DailyBonusMenu)] = () =>
        {
            DailyBonusMenu m = Make("DailyBonusMenu").AddComponent<DailyBonusMenu>();
            m.textDay = Tx("TextDay", m.transform);
            Bt("ButtonClaim", m.transform, m.OnClaimClick);
            return m.gameObject;
        };

        views[typeof(QuestRewardPopup)] = () =>
        {
            QuestRewardPopup p = Make("QuestRewardPopup").AddComponent<QuestRewardPopup>();
            p.backGround = Comp<Image>("BackGround", p.transform);
            p.backGround.color = new Color(0, 0, 0, 0.8f);
            p.animatorGold = Comp<Animator>("GoldReward", p.transform);
            p.textGold = Tx("Text", p.animatorGold.transform);
            p.animatorRuby = Comp<Animator>("RubyReward", p.transform);
            p.textRuby = Tx("Text", p.animatorRuby.transform);
            return p.gameObject;
        };

        views[typeof(QuestMenu)] = () =>
        {
            QuestMenu m = Root<QuestMenu>("QuestMenu");
            Transform content = Go("Content", m.transform).transform;
            m.rows = new ListQuestItem[GameQuestManager.Instance.quests.Count];
            for (int i = 0; i < m.rows.Length; i++)
            {
                ListQuestItem row = Comp<ListQuestItem>("Quest" + i, content);
                Transform t = row.transform;
                row.Index = i;
                row.textNumber = Tx("Number", t);
                row.icon = Comp<Image>("Icon", t);
                Set(row, "_title", Tx("Title", t));
                Set(row, "_completed", Tx("Completed", t));
                Set(row, "_progress", Comp<Slider>("Progress", t));
                Button claim = Bt("ButtonClaim", t, () => m.OnClaimClick(row));
                Tx("Text", claim.transform);
                Set(row, "_claim", claim);
                row.rewardPanel = Go("Rewards", t);
                row.goldReward = Go("Gold", row.rewardPanel.transform);
                Tx("Text", row.goldReward.transform);
                row.rubyReward = Go("Ruby", row.rewardPanel.transform);
                Tx("Text", row.rubyReward.transform);
                m.rows[i] = row;
            }
            GameObject popup = views[typeof(QuestRewardPopup)]();
            popup.transform.SetParent(m.transform);
            m.rewardPopup = popup.GetComponent<QuestRewardPopup>();
            return m.gameObject;
        };
    }
}
