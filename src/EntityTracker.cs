/*
 * Holds static lists of registered game objects and contact marks. This class only ever adds to
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityTracker {
    static List<GameObject> entities = new List<GameObject>();
    static List<ContactMark> marks = new List<ContactMark>();

    public static void register(GameObject go) {
        entities.Add(go);
    }

    public static void registerMark(ContactMark mark) {
        marks.Add(mark);
    }
}
