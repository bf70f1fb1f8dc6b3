/*
 * Covers the main menu's friend avatars, loaded over HTTP from a local listener, and the quest
 * list from kills through claiming. The avatar test runs a background loop that answers every
 * request and counts it, so it can check which URLs were fetched and which slots show. The quest
 * test alternates GamePlay and MainMenu loads, because kills are counted during play and are shown
 * and claimed in the menu.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialQuestTests : GameTest
{
    /// <summary>
    /// Reads the TextMeshPro label of the named child.
    /// </summary>
    static string Text(Component c, string name) { return c.transform.Find(name).GetComponent<TMPro.TextMeshProUGUI>().text; }

    // Avatars from a local server, a failing URL, extra URLs dropped, bad stage ignored, reset
    [Fact]
    public void FriendAvatarsFromServer()
    {
        // Binding to port 0 picks a free port. Stopping the listener releases it so HttpListener
        // can take the same port.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        using var http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        int hits = 0;
        // Every request is counted. The path /bad gets 404, any other gets 200, and each reply
        // carries two bytes.
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext c = http.GetContext();
                Interlocked.Increment(ref hits);
                c.Response.StatusCode = c.Request.Url.AbsolutePath == "/bad" ? 404 : 200;
                c.Response.OutputStream.Write(new byte[] { 1, 2 });
                c.Response.Close();
            }
        });
        Load("MainMenu");
        MapMenuSocial social = Object.FindObjectOfType<MapMenuSocial>();
        // A list for stage 3 shows nothing on any stage.
        social.ShowImages(3, new List<string> { url + "x" });
        // Four URLs for stage 1: the 404 leaves its slot hidden, and the fourth URL is never
        // fetched, which is why the hit count stays at 3.
        social.ShowImages(1, new List<string> { url + "a", url + "bad", url + "c", url + "d" });
        AvatarImage[] slots = social.StageAvatars[1].avatars;
        // Sleeping gives the listener thread time to answer while game time advances.
        Assert.True(EngineLoop.RunUntil(() => { Thread.Sleep(5); return Shown(slots[0]) && Shown(slots[2]); }, 20));
        // Another 0.5 s lets any late request arrive before the hits are counted.
        EngineLoop.RunUntil(() => { Thread.Sleep(5); return false; }, 0.5f);
        Assert.Equal(3, hits);
        // Each loaded sprite is named after the URL it came from.
        Assert.Equal(new[] { url + "a", url + "c" }, new[] { slots[0].avatar.sprite.name, slots[2].avatar.sprite.name });
        Assert.Equal(new[] { true, false, true }, slots.Select(Shown));
        Assert.DoesNotContain(social.StageAvatars[0].avatars.Concat(social.StageAvatars[2].avatars), Shown);
        social.ResetImages();
        Assert.DoesNotContain(social.StageAvatars.SelectMany(s => s.avatars), a => a.gameObject.activeSelf);
    }

    // Kills advance the quest; row, badge, claim, reward popup, COMPLETED
    [Fact]
    public void QuestPlayedShownClaimed()
    {
        // The first quest counts zombie kills.
        BaseQuestInfoItem kills = GameQuestManager.Instance.quests[0];
        Load("GamePlay");
        List<BaseEnemy> zombies = GameLevelController.Instance.ActiveEnemyWave.SpawnedZombies;
        // Kills one zombie at a time until the quest has counted 3.
        Assert.True(Until(() => { if (kills.Count < 3 && zombies.Count > 0) zombies[0].Die(); return kills.Count >= 3; }, 60));
        PlayerPrefsManager.SetCompletedLevel(1);
        Load("MainMenu");
        QuestPanel panel = MainMenu.Instance.questPanel;
        // The badge stays hidden while no quest can be claimed.
        Assert.False(panel.questNotification.activeSelf);
        panel.transform.Find("ButtonQuest").GetComponent<Button>().onClick.Invoke();
        ListQuestItem row = QuestMenu.Instance.rows[0];
        Button claim = row.transform.Find("ButtonClaim").GetComponent<Button>();
        Assert.Equal(("1", "Kill 10 zombies", "3/10"), (row.textNumber.text, Text(row, "Title"), Text(row, "Completed")));
        Assert.Equal(("100", false, GameQuestManager.Instance.GetIcon(0)), (Text(row.goldReward.transform, "Text"), row.rubyReward.activeSelf, row.icon.sprite));
        // A progress of 3 out of 10 kills fills the bar to 0.3.
        Assert.Equal(0.3f, row.transform.Find("Progress").GetComponent<Slider>().value, 4);
        // An unfinished quest has its claim button disabled, with gray text.
        Assert.Equal((false, Color.gray), (claim.interactable, claim.GetComponentInChildren<TMPro.TextMeshProUGUI>().color));
        QuestMenu.Instance.OnBackPressed();
        Load("GamePlay");
        Assert.True(Until(() => kills.Count >= 10, 60, true));
        Load("MainMenu");
        panel = MainMenu.Instance.questPanel;
        // After 10 kills the badge shows 3 quests ready to claim.
        Assert.Equal((true, "3"), (panel.questNotification.activeSelf, Text(panel.questNotification.transform, "Text")));
        panel.transform.Find("ButtonQuest").GetComponent<Button>().onClick.Invoke();
        QuestMenu menu = QuestMenu.Instance;
        row = menu.rows[0];
        claim = row.transform.Find("ButtonClaim").GetComponent<Button>();
        Assert.Equal((true, Color.white), (claim.interactable, claim.GetComponentInChildren<TMPro.TextMeshProUGUI>().color));
        int gold = MoneySystem.Instance.GetCurrentGolds(), ruby = MoneySystem.Instance.GetCurrentRubys();
        claim.onClick.Invoke();
        Assert.Equal(gold + 100, MoneySystem.Instance.GetCurrentGolds());
        Assert.True(Shown(menu.rewardPopup) && Shown(menu.rewardPopup.textGold) && !Shown(menu.rewardPopup.textRuby));
        // After the claim the popup shows only gold, the row moves on to the next target of 10/50,
        // and its button turns disabled.
        Assert.Equal(("100", "10/50", false), (menu.rewardPopup.textGold.text, Text(row, "Completed"), claim.interactable));
        // The reward popup closes within 3 s.
        EngineLoop.Run(3);
        Assert.False(Shown(menu.rewardPopup));
        for (int i = 0; i < 5; i++) GlobalEventsTrigger.TriggerEventOnReviveSuccess();
        // Each row's claim is pressed twice in order. Together with the first claim, the wallet
        // ends 500 gold and 4 rubies up.
        foreach (ListQuestItem r in menu.rows.Concat(menu.rows))
            r.transform.Find("ButtonClaim").GetComponent<Button>().onClick.Invoke();
        row = menu.rows[4];
        Assert.Equal((gold + 500, ruby + 4), (MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys()));
        Assert.Equal(("COMPLETED", 1f), (Text(row, "Completed"), row.transform.Find("Progress").GetComponent<Slider>().value));
        // A finished quest shows COMPLETED with a full bar, and hides its claim button and reward
        // panel.
        Assert.False(row.transform.Find("ButtonClaim").gameObject.activeSelf || row.rewardPanel.activeSelf);
        menu.OnBackPressed();
        // With nothing left to claim, the badge is hidden after going back.
        Assert.False(panel.questNotification.activeSelf);
    }
}
