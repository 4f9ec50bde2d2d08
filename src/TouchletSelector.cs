/*
 * At Awake, picks one serializable record of movelets and touchlet anchors by device. On Android
 * the choice depends on the diagonal screen size in inches; on other platforms the default record
 * is used. GetMovelets and GetTouchletAnchors read from that choice, so they need Awake to have
 * run and a record to have been found.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TouchletSelector : MonoBehaviour
{
    [Serializable]
    public class TouchletSelectorRecord
    {
        public List<UnityEngine.iOS.DeviceGeneration> generationsForIos;
        public float minInchesForAndroid;
        public float maxInchesForAndroid;
        public bool  defaultSetting;
        public List<Movelet> movelets;
        public List<TouchletAnchor> touchletAnchors;
    }

    public List<TouchletSelectorRecord> possibleSelections;

    private TouchletSelectorRecord selection;

    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            selection = GetForAndroid();
        }
        else
        {
            selection = GetDefault();
        }
    }

    private TouchletSelectorRecord GetDefault()
    {
        // The first record flagged as default wins; if none is flagged, the first record is used;
        // an empty list logs an error and returns null.
        foreach (var x in this.possibleSelections)
        {
            if (x.defaultSetting)
            {
                return x;
            }
        }
        if (this.possibleSelections.Count > 0)
        {
            return this.possibleSelections[0];
        }
        Debug.LogError("TouchletSelectorRecord: No selections set!");
        return null;
    }

    private TouchletSelectorRecord GetForIPhone()
    {
        return GetDefault();
    }

    private TouchletSelectorRecord GetForAndroid()
    {
        // Screen.dpi reports 0 when unknown, and dividing by it would give infinity, so this case
        // falls back to the default.
        if (Screen.dpi == 0)
        {
            return GetDefault();
        }

        // Diagonal pixels divided by dpi: 1080x1920 at 440 dpi gives sqrt(1080² + 1920²) ≈ 2203
        // px, about 5.0 in.
        float size = Mathf.Sqrt
            (
                Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2)
            ) / Screen.dpi;

        Debug.Log("TouchletSelectorRecord: Visible Screensize " + size + "in");

        // The first record whose inclusive range contains size wins, so overlapping ranges resolve
        // by list order.
        foreach (var record in this.possibleSelections)
        {
            if (record.minInchesForAndroid <= size && record.maxInchesForAndroid >= size)
            {
                return record;
            }
        }

        return GetDefault();
    }

    public List<Movelet> GetMovelets()
    {
        return selection.movelets;
    }

    public List<TouchletAnchor> GetTouchletAnchors()
    {
        return selection.touchletAnchors;
    }
}
