// What is on screen, as text: the scene, shown texts, the reels in view, the buttons, banners,
// an open double-up or bonus game, then the log since the last print.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Screen
{
    /// <summary>
    /// Indexed by card Weight minus 2, so weights 2 to 14 map to 2 through A: weight 11 gives J and
    /// 14 gives A.
    /// </summary>
    static readonly string[] Ranks = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };

    public static string Render()
    {
        StringBuilder sb = new StringBuilder();
        // Time is shown with two decimals in invariant culture, for example "t=1.50 s".
        sb.AppendLine("=== " + EngineHost.SceneName + "  (t=" + EngineHost.Time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " s)");
        List<GameObject> objects = new List<GameObject>(EngineHost.AllObjects());

        // The ad debug panel's long text is left out: `ads` prints it.
        AdsDebugScript debug = Commands.Find<AdsDebugScript>();
        List<string> texts = new List<string>();
        List<string> buttons = new List<string>();
        foreach (GameObject obj in objects)
        {
            Text text = obj.GetComponent<Text>();
            // A Text is listed only when it is active in the hierarchy, is not the debug panel
            // label and is not a button's label child.
            if (text != null && obj.activeInHierarchy && (debug == null || text != debug.DebugLabel) && !IsLabel(obj))
            {
                texts.Add(obj.name + ": " + OneLine(text.text));
            }
            TextMesh mesh = obj.GetComponent<TextMesh>();
            if (mesh != null && obj.activeInHierarchy)
            {
                // TextMesh objects have no label filter; every active one is listed.
                texts.Add(obj.name + ": " + OneLine(mesh.text));
            }
            Button button = obj.GetComponent<Button>();
            // Buttons are listed even when hidden, tagged as hidden, shown, or shown but disabled.
            // Banner objects are skipped here because the banners section covers them.
            if (button != null && obj.GetComponent<CrossGameBanner>() == null)
            {
                buttons.Add(obj.name + Label(obj) + (!obj.activeInHierarchy ? " hidden" : button.interactable ? " shown" : " shown, disabled"));
            }
        }
        Section(sb, "texts", texts);
        Reels(sb);
        Section(sb, "buttons", buttons);
        Section(sb, "banners", Banners());
        MiniGames(sb);
        // Each entry TakeLog returns is flattened to one line.
        Section(sb, "log", EngineHost.TakeLog().ConvertAll(OneLine));
        // Only the trailing newline is trimmed, so the caller's WriteLine adds the final line
        // break.
        return sb.ToString().TrimEnd('\n');
    }

    static void Section(StringBuilder sb, string title, List<string> lines)
    {
        // An empty section prints nothing, not even its heading.
        if (lines.Count == 0)
        {
            return;
        }
        sb.AppendLine(title + ":");
        foreach (string line in lines)
        {
            sb.AppendLine("  " + line);
        }
    }

    // The three rows in view: rows 2..4 of each reel.
    static void Reels(StringBuilder sb)
    {
        SlotManagerScript script = Commands.SlotScript();
        Slot slot = script != null ? script.GetComponent<Slot>() : null;
        if (slot == null || slot.reels == null)
        {
            return;
        }
        List<string> rows = new List<string>();
        // Rows are indices 2 to 4 into each reel's symbols list. A reel with too few symbols
        // prints "-": with a Count of 4, row 4 fails the Count > row test.
        for (int row = 2; row <= 4; row++)
        {
            StringBuilder line = new StringBuilder();
            foreach (SlotReel reel in slot.reels)
            {
                GameObject symbol = reel != null && reel.symbols.Count > row ? reel.symbols[row] : null;
                // "(Clone)" is stripped so instances show their prefab name, and each name is
                // padded to 10 columns so the reels line up.
                string name = symbol != null ? symbol.name.Replace("(Clone)", "") : "-";
                line.Append(name.PadRight(10));
            }
            rows.Add(line.ToString().TrimEnd());
        }
        // The heading gets "(spinning)" while the slot state is spinning.
        Section(sb, "reels" + (slot.state == SlotState.spinning ? " (spinning)" : ""), rows);
    }

    static List<string> Banners()
    {
        List<string> lines = new List<string>();
        AdsSceneManager manager = Commands.SceneManagerScript();
        if (manager != null)
        {
            AddBanner(lines, "cross-game banner", manager.CrossGameBannerInstantiate);
            AddBanner(lines, "cross-company logo", manager.CrossCompanyInstantiate);
        }
        // Any entry in BannerView.Visible counts as the top banner being shown.
        if (GoogleMobileAds.Api.BannerView.Visible.Count > 0)
        {
            lines.Add("AdMob top banner");
        }
        if (StartAppShowing())
        {
            lines.Add("StartApp interstitial (back closes it)");
        }
        return lines;
    }

    static void AddBanner(List<string> lines, string what, GameObject obj)
    {
        if (obj == null || !obj.activeInHierarchy)
        {
            return;
        }
        CrossGameBanner banner = obj.GetComponent<CrossGameBanner>();
        AdsStoreFileRec rec = banner != null && banner.BannerAdsFileRec != null ? banner.BannerAdsFileRec.ShowedStoreFileRec : null;
        lines.Add(what + ": " + (rec != null ? rec.Name : "(empty)"));
    }

    // The StartApp stand-in logs its ad going up and down; the last of those lines tells.
    static bool StartAppShowing()
    {
        List<string> log = EngineHost.LogLines;
        for (int i = log.Count - 1; i >= 0; i--)
        {
            // Scanning backward, the most recent shown or closed line decides; with neither line
            // in the log, no interstitial is reported.
            if (log[i] == "[ad] STARTAPP interstitial shown")
            {
                return true;
            }
            if (log[i] == "[ad] STARTAPP interstitial closed")
            {
                return false;
            }
        }
        return false;
    }

    // Cards of an open double-up, cells of an open bonus game.
    static void MiniGames(StringBuilder sb)
    {
        SlotManagerScript script = Commands.SlotScript();
        if (script == null)
        {
            return;
        }
        if (script.ShowedMiniGame != null && script.ShowedMiniGame.GetComponent<MiniGame2xMultipleScript>() != null)
        {
            List<string> cards = new List<string>();
            foreach (CardScript card in Commands.Children<CardScript>(script.ShowedMiniGame))
            {
                // A card counts as face down while its CardShirtInstance exists. Weights outside 2
                // to 14 print as plain numbers.
                bool down = card.CardShirtInstance != null;
                string rank = card.Weight >= 2 && card.Weight <= 14 ? Ranks[card.Weight - 2] : card.Weight.ToString();
                cards.Add("card " + (cards.Count + 1) + ": " + (down ? "face down" : rank));
            }
            Section(sb, "double-up", cards);
        }
        BonusGameScript bonus = script.BonusGameInstance != null ? script.BonusGameInstance.GetComponent<BonusGameScript>() : null;
        if (bonus != null)
        {
            List<string> cells = new List<string>();
            foreach (BonusOneCellScript cell in Commands.Children<BonusOneCellScript>(bonus.SpawnCellRoot))
            {
                string girl = "opened";
                // The loop keeps the last child's name; a cell with no child reads just "opened".
                foreach (Transform child in cell.transform)
                {
                    girl = "opened: " + child.gameObject.name.Replace("(Clone)", "");
                }
                cells.Add("cell " + (cells.Count + 1) + ": " + (cell.IsOpened ? girl : "closed"));
            }
            // IsBlockedPress marks the heading while the cells are sliding in.
            Section(sb, "bonus game" + (bonus.IsBlockedPress ? " (cells sliding in)" : ""), cells);
        }
    }

    // A button's label: the text of its child Text, if any.
    static string Label(GameObject button)
    {
        // Only the first child carrying a Text is used as the label.
        foreach (Transform child in button.transform)
        {
            Text text = child.GetComponent<Text>();
            if (text != null)
            {
                return " [" + text.text + "]";
            }
        }
        return "";
    }

    static bool IsLabel(GameObject obj)
    {
        Transform parent = obj.transform.parent;
        return parent != null && parent.GetComponent<Button>() != null;
    }

    static string OneLine(string s)
    {
        // Removes null characters and carriage returns and turns each newline into " / ", so a
        // two-line text prints as "first / second".
        return (s ?? "").Replace("\0", "").Replace("\r", "").Replace("\n", " / ");
    }
}
