/*
 * Holds the game's English text keyed by integer id, plus two small enums that other scripts use
 * as indices. get_string does one dictionary lookup. Callers build ids by adding an enum value to
 * a base: HFScript.Start passes 40 + i for each achievement row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ids of the strings that are read by name rather than by number.
/// </summary>
public enum Lang
{
    /// <summary>
    /// Value 0 is also the key of the "Day" entry, so get_string((int)Lang.Day) returns it.
    /// </summary>
    Day = 0
}

/// <summary>
/// The warning levels of the info panel, indexing PanelInfoScript.color_state.
/// </summary>
public enum State
{
    /// <summary>
    /// Values follow declaration order, 0 to 3, so reordering the members changes which color each
    /// level gets.
    /// </summary>
    Good,
    Normal,
    Sad,
    Bad
}

/// <summary>
/// The game's text, by id. Tutorial bubbles are 1 to 15, task notes are 90 plus the task's value
/// in TaskScript.list_task, achievements are 40 plus the value in HFScript.list_hf.
/// </summary>
public class LanguageScript : MonoBehaviour
{
    /// <summary>
    /// Keys have gaps, such as 3 and 16 to 19, and those ids read as empty. Achievement keys 40 to
    /// 43 match the four list_hf values: list_hf.day is 2, so 40 + 2 gives "Reach day 10". Task
    /// notes start at 90 and run to 124, which covers task values 0 to 34.
    /// </summary>
    static readonly Dictionary<int, string> english = new Dictionary<int, string>
    {
        { 0, "Day" },
        { 1, "Tap your kitten twice to call it to you." },
        { 2, "Keep your finger on your kitten to pet it!" },
        { 4, "Your kitten is hungry: give it some kibble." },
        { 5, "Time for the litter box." },
        { 6, "Play with the ball of wool." },
        { 7, "Give your kitten a shower." },
        { 8, "Take a picture of your kitten." },
        { 9, "Your kitten is tired: it goes to bed." },
        { 10, "Pinch to zoom on your sleeping kitten." },
        { 11, "Your kitten dreams: join its dream!" },
        { 12, "Wake your kitten up with a potion." },
        { 13, "Visit the shop to dress up your kitten." },
        { 14, "Well done, your kitten is happy!" },
        { 15, "Give your kitten a name." },
        { 20, "Adopt this kitten?" },
        { 21, "Choose your kitten" },
        { 26, "Score" },
        { 27, "No more kibble! Buy some in the shop." },
        { 28, "No more litter! Buy some in the shop." },
        { 29, "No more laser! Buy one in the shop." },
        { 30, "No more balls of wool! Buy some in the shop." },
        { 40, "Play with the laser without letting your kitten catch the dot" },
        { 41, "Let your kitten follow your finger with its eyes" },
        { 42, "Reach day 10" },
        { 43, "Give your kitten a shower" },
        { 66, "Share your score" },
        { 67, "Log in to share your score" },
        { 90, "Win 1 star at the wool game" },
        { 91, "Win 2 stars at the wool game" },
        { 92, "Win 3 stars at the wool game" },
        { 93, "Win 1 star at the laser game" },
        { 94, "Win 2 stars at the laser game" },
        { 95, "Win 3 stars at the laser game" },
        { 96, "Win 1 star at the cat tree" },
        { 97, "Win 2 stars at the cat tree" },
        { 98, "Win 3 stars at the cat tree" },
        { 99, "Win 1 star at the kibble game" },
        { 100, "Win 2 stars at the kibble game" },
        { 101, "Win 3 stars at the kibble game" },
        { 102, "Win 1 star at the litter" },
        { 103, "Win 2 stars at the litter" },
        { 104, "Win 3 stars at the litter" },
        { 105, "Make your kitten fully happy" },
        { 106, "Fill your kitten's belly" },
        { 107, "Fill your kitten's litter need" },
        { 108, "Make your kitten fully clean" },
        { 109, "Visit the pet store" },
        { 110, "Visit the outfit shop" },
        { 111, "Buy kibble" },
        { 112, "Buy a ball of wool" },
        { 113, "Buy a laser" },
        { 114, "Buy litter" },
        { 115, "Buy a hat" },
        { 116, "Play 12 times at the slot machine" },
        { 117, "Pet your kitten" },
        { 118, "Take a picture" },
        { 119, "Play with the mirror" },
        { 120, "Play with the laser" },
        { 121, "Score 10000 in the run dream" },
        { 122, "Score 10000 in the bell dream" },
        { 123, "Use all the soap" },
        { 124, "Play in a dream" },
    };

    /// <summary>
    /// An unknown id gives an empty string.
    /// </summary>
    public static string get_string(int id)
    {
        string text;
        // TryGetValue does a single lookup and, unlike the indexer, does not throw for a missing
        // key.
        if (english.TryGetValue(id, out text))
        {
            return text;
        }
        // An id such as 3 lands here, so a label given it shows blank instead of failing.
        return string.Empty;
    }
}
