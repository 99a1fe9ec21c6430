/*
 * Static helpers that open a window through Windows.Show and fill its WindowError labels with
 * localized text. The shorter ShowText overloads chain down to the caption-and-text form on the
 * low-level window type. ShowPrerequisites opens the prerequisites window instead. It lists each
 * requirement the player falls short of, one per line: level, car rank and upgrade. The gold cost
 * appears in a separate label only when the player lacks that much.
 */
using ME;
using UnityEngine;

public class WindowError : MonoBehaviour
{
    public UILabel captionLabel;
    public UILabel textLabel;
    public UILabel cashLabel;

    public static void ShowText()
    {
        ShowText(Localization.Get("ErrorDescKey"));
    }

    public static void ShowText(string text)
    {
        ShowText(Localization.Get("ErrorTitleKey"), text);
    }

    public static void ShowText(string caption, string text)
    {
        Window window = Windows.Show(Windows.WindowType.LowLevelWindow);
        WindowError windowError = window.GetComponent<WindowError>();
        windowError.captionLabel.text = caption;
        windowError.textLabel.text = text;
    }

    public static void ShowNoLevel(int level)
    {
        string text = string.Format(Localization.Get("LowLevelKey"), level);
        ShowText(Localization.Get("LevelKey"), text);
    }

    public static void ShowPrerequisites(MissionPrerequsite needed)
    {
        Window window = Windows.Show(Windows.WindowType.PrerequisitesWindow);
        WindowError windowError = window.GetComponent<WindowError>();
        windowError.captionLabel.text = Localization.Get("NeededKey");
        string text = string.Empty;
        if (DataModel.PlayerInfo.Level < needed.level)
        {
            // This line has no leading newline, so when the level is met the text begins with the
            // newline of the next unmet requirement.
            text += Localization.Get("LevelKey") + " " + needed.level;
        }
        if ((int) DataModel.Inventory.CurrentCar.rank < needed.carRank)
        {
            text += '\n' + string.Format(Localization.Get("TierNeededKey"), needed.carRank);
        }
        if (needed.upgradeLevel > 0 && !DataModel.Inventory.IsCarUpgradeInInventory(needed.upgrade, needed.upgradeLevel))
        {
            text += '\n' + Localization.Get(Constants.Translations.KeyForItemType(needed.upgrade)) + " " + needed.upgradeLevel;
        }
        if (needed.money > 0 && DataModel.PlayerInfo.Gold < needed.money)
        {
            windowError.cashLabel.gameObject.SetActive(true);
            windowError.cashLabel.text = needed.money.ToString();
        }
        else windowError.cashLabel.gameObject.SetActive(false);
        windowError.textLabel.text = text;
    }
}
