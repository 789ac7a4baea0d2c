/*
 * An asset naming a faction, with its id, display colour and the factions it treats as hostile. On
 * enable, its GUI style takes that colour, centred text and size 14. Hostility is one-way.
 */
using UnityEngine;
using System.Collections.Generic;

public class Faction : ScriptableObject {

	public GUIStyle style;

    public int id = -1;

    public string faction = "Unknown";

    public Color color = new Color(0.4f, 0.8f, 0.93f, 1);

    public List<Faction> hostileTo = new List<Faction>();

    void OnEnable() {
        style.normal.textColor = color;
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = 14;
    }

    /// <summary>
    /// Matching is by id, not by reference, so distinct Faction objects with the same id count as
    /// the same faction.
    /// </summary>
    public bool checkHostile(Faction otherFaction) {
        foreach (Faction f in hostileTo) {
            if (f.id == otherFaction.id) {
                return true;
            }
        }
        return false;
    }

    public static Faction getUnknown() {
        return Resources.Load("UnknownFaction") as Faction;
    }

    public string getName() {
        return faction;
    }

    public string getNameWithColor() {
        return EventLog.colorString(faction, "#"+ ColorUtil.ColorToHex(color));
    }

    public string getWithColor(string s) {
        return EventLog.colorString(s, "#"+ ColorUtil.ColorToHex(color));
    }
}
