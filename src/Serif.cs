/*
 * A serializable record that pairs an id with a time zone value.
 */
using UnityEngine;

[System.Serializable]
public class Serif {
    public int id;
    public GDUtillity.eTimeZone timeZone;
}
