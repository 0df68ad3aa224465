/*
 * Tracks minimap markers by type and ID and, each frame while updating is on and a player
 * transform is set, sorts each into Hidden, OnMap or OffMap by its distance from the player.
 * Creation, setters and removal go through GetMarkers, which makes a type's list on first use, and
 * GetMarker, which bounds-checks the ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinimapManager : MonoBehaviour
{
    public static MinimapManager Instance;

    public enum MarkerType
    {
        SelfMarker,
        Waypoint,
        LandingZone,
        Collectable
    }

    public enum MarkerStates
    {
        Hidden,
        OnMap,
        OffMap
    }

    public enum MarkerSprites
    {
        SelfMarker,
        LandingZone,
        DefaultOffScreen,
        GoldRing
    }

    /// <summary>
    /// Measured in world units as a straight 3D distance, so height counts too.
    /// </summary>
    public float MapRadius = 5000.0f;

    public Transform PlayerTransform { get; set; }
    public bool UpdatingEnabled { get; set; }

    private class MarkerData
    {
        public Vector3 Position;
        public Vector3 Scale;
        public Color MarkerColor;
        public bool IsVisible;
        public bool AlwaysVisible;
        public bool ShowOffScreen;
        public MarkerStates State;
        public MarkerSprites Sprite;
        public MarkerSprites OffScreenSprite;
    }

    // A marker's ID is its index in the list of its type.
    private Dictionary<MarkerType, List<MarkerData>> Markers = new Dictionary<MarkerType, List<MarkerData>>();

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // With updating off, states keep their last values.
        if (!UpdatingEnabled || PlayerTransform == null)
        {
            return;
        }

        Vector3 PlayerPos = PlayerTransform.position;
        foreach (List<MarkerData> TypeMarkers in Markers.Values)
        {
            foreach (MarkerData CurMarker in TypeMarkers)
            {
                // Removed markers leave null slots.
                if (CurMarker == null)
                {
                    continue;
                }

                // With MapRadius 5000, a visible marker 4000 away is OnMap; at 6000 it is OffMap
                // only if AlwaysVisible or ShowOffScreen is set, otherwise Hidden. An invisible
                // marker is Hidden at any distance.
                if (!CurMarker.IsVisible)
                {
                    CurMarker.State = MarkerStates.Hidden;
                }
                else if (Vector3.Distance(CurMarker.Position, PlayerPos) <= MapRadius)
                {
                    CurMarker.State = MarkerStates.OnMap;
                }
                else if (CurMarker.AlwaysVisible || CurMarker.ShowOffScreen)
                {
                    CurMarker.State = MarkerStates.OffMap;
                }
                else
                {
                    CurMarker.State = MarkerStates.Hidden;
                }
            }
        }
    }

    private List<MarkerData> GetMarkers(MarkerType Type)
    {
        // Any type gets its list on first use, so reading an unused type returns an empty list.
        if (!Markers.ContainsKey(Type))
        {
            Markers[Type] = new List<MarkerData>();
        }
        return Markers[Type];
    }

    // Null for an ID with no marker, so callers can pass over it.
    private MarkerData GetMarker(MarkerType Type, int ID)
    {
        List<MarkerData> TypeMarkers = GetMarkers(Type);
        // With 3 markers, IDs 0 to 2 are valid; -1 or 3 give null.
        return (ID >= 0 && ID < TypeMarkers.Count) ? TypeMarkers[ID] : null;
    }

    public void CreateMarker(MarkerType Type, Vector3 Position, Vector3 Scale, Color MarkerColor, bool IsVisible, bool AlwaysVisible, bool ShowOffScreen, MarkerStates State, MarkerSprites Sprite, MarkerSprites OffScreenSprite)
    {
        MarkerData NewMarker = new MarkerData();
        NewMarker.Position = Position;
        NewMarker.Scale = Scale;
        NewMarker.MarkerColor = MarkerColor;
        NewMarker.IsVisible = IsVisible;
        NewMarker.AlwaysVisible = AlwaysVisible;
        NewMarker.ShowOffScreen = ShowOffScreen;
        NewMarker.State = State;
        NewMarker.Sprite = Sprite;
        NewMarker.OffScreenSprite = OffScreenSprite;
        // The new marker's ID is the list's count before this Add, so the third marker of a type
        // gets ID 2; nothing returns it, so callers track creation order.
        GetMarkers(Type).Add(NewMarker);
    }

    public void CreateMarkerPool(MarkerType Type, int Count, List<Vector3> Positions, MarkerSprites Sprite)
    {
        // Count may be negative or larger than the list; only existing positions get a marker.
        int Total = Mathf.Min(Count, Positions.Count);
        // With Count 5 and 3 positions, markers 0 to 2 are made; a negative Count makes none.
        for (int i = 0; i < Total; i++)
        {
            // Pool markers start visible, white, full size and Hidden until the next Update.
            CreateMarker(Type, Positions[i], Vector3.one, Color.white, true, false, false, MarkerStates.Hidden, Sprite, MarkerSprites.DefaultOffScreen);
        }
    }

    public void SetMarkerLocation(MarkerType Type, int ID, Vector3 Position)
    {
        MarkerData CurMarker = GetMarker(Type, ID);
        if (CurMarker != null)
        {
            CurMarker.Position = Position;
        }
    }

    public void SetMarkerColor(MarkerType Type, int ID, Color MarkerColor)
    {
        MarkerData CurMarker = GetMarker(Type, ID);
        if (CurMarker != null)
        {
            CurMarker.MarkerColor = MarkerColor;
        }
    }

    public void SetMarkerAlwaysVisible(MarkerType Type, int ID, bool AlwaysVisible)
    {
        MarkerData CurMarker = GetMarker(Type, ID);
        if (CurMarker != null)
        {
            CurMarker.AlwaysVisible = AlwaysVisible;
        }
    }

    // The marker's slot stays empty, so the others keep their IDs.
    public void RemoveMarker(MarkerType Type, int ID)
    {
        if (GetMarker(Type, ID) != null)
        {
            GetMarkers(Type)[ID] = null;
        }
    }

    public void ClearMarkers(MarkerType Type)
    {
        // Clearing restarts IDs at 0, so IDs held from before now name new markers or nothing.
        GetMarkers(Type).Clear();
    }

    public void ClearAllMarkers()
    {
        // Drops every type's list; GetMarkers recreates them empty on next use.
        Markers.Clear();
    }
}
