/*
 * Tracks one of three FeatureState values for a UI element and shows it by tinting an Image with
 * the matching configured color. The State setter is the single write path, and the SetActive,
 * SetInactive, SetDisabled and ResetFeature helpers all go through it.
 */
using UnityEngine;
using UnityEngine.UI;


    public class Feature : MonoBehaviour
    {
        /// <summary>
        /// Sets a default disabled state
        /// </summary>
        FeatureState _State = FeatureState.Disabled;
        GameObject self;

        public Image Img;

        public Color DisabledColor;
        public Color InactiveColor;
        public Color ActiveColor;

        public bool isDisabled
        {
            get { return _State == FeatureState.Disabled; }
        }

        public bool isInactive
        {
        get { return _State == FeatureState.Inactive; }
        }

        public bool isActive
        {
        get { return _State == FeatureState.Active; }
        }

    /// <summary>
    /// Property _State will reflect the change on the graphic
    /// </summary>
    public FeatureState State
    {
        // The Image is fetched lazily in case State is set before Awake runs; if the object has no
        // Image, the color write throws. A value outside the three cases is still stored but
        // leaves the color unchanged.
        set 
        {
            if (self == null)
                self = gameObject;

            if (Img == null)
                Img = GetComponent<Image>();
            
            switch (value)
            {
                case FeatureState.Disabled:
                    Img.color = DisabledColor;
                    break;
                case FeatureState.Inactive:
                    Img.color = InactiveColor;
                    break;
                case FeatureState.Active:
                    Img.color = ActiveColor;
                    break;
            }
            _State = value;
        }
        get
        {
             return _State; 
        }
    }

        public void Awake()
        {
            Img = GetComponent<Image>();
            self = gameObject;
        }

        /// <summary>
        /// Sets Inactive, not the Disabled value that _State starts with.
        /// </summary>
        public void ResetFeature()
        {
            State = FeatureState.Inactive;
        }

        public void SetActive()
        {
            State = FeatureState.Active;
        }

        public void SetInactive()
        {
            State = FeatureState.Inactive;
        }

        public void SetDisabled()
        {
            State = FeatureState.Disabled;
        }
    }
