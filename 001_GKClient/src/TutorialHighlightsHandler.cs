using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialHighlightsHandler : MonoBehaviour
{
    #region FIELDS

    /// <summary>
    /// Each collider's enabled state from before the step disabled it; Clear restores these. Only
    /// the first value per collider is kept, so a second MakeStepReady never records the disabled
    /// state as original.
    /// </summary>
    private Dictionary<Collider, bool> colliderEnabledFlags = new Dictionary<Collider, bool>();

    /// <summary>
    /// Transforms whose child colliders stay enabled while a step blocks input.
    /// </summary>
    public readonly List<Transform> CollidersIgnoreList = new List<Transform>();

    #endregion

    /// <summary>
    /// Maps each screen-space highlight instance to the marker it follows. Mesh-renderer highlights
    /// are never added here, so they are not repositioned.
    /// </summary>
    private Dictionary<GameObject, TutorialHighlightTargetMarker> highlights = new Dictionary<GameObject, TutorialHighlightTargetMarker>();

	#region MonoBehaviour interface

    public void Start()
    {
        if (!IsInvoking("UpdateHighlights"))
        {
            // Runs about 30 times per second (0.033 s), starting at once. The IsInvoking check
            // keeps a second repeating call from being started.
            InvokeRepeating("UpdateHighlights", 0, 0.033f);
        }
    }
    
    public void OnDestroy()
    {
        CancelInvoke();
    }

	#endregion

    #region Public methods

    public void MakeStepReady()
    {
        var view = TutorialView.Instance;

        // Only non-abortable tasks block input: every collider except the speech box button and
        // ignored ones is disabled. Abortable tasks leave input on so a stray tap can abort.
        if (!view.IsTaskAbordable)
        {
            var speechBoxButton = view.SpeechBox.Button;
            var speechBoxButtonCollider = speechBoxButton == null ? null : speechBoxButton.GetComponent<Collider>();
            var colliders = FindObjectsOfType<Collider>();
            
            foreach (var collider in colliders)
            {
                var isIgnored = CollidersIgnoreList.Find((arg) => arg.GetComponentsInChildren<Collider>().Contains(collider)) != null;
            
                if (collider == speechBoxButtonCollider || isIgnored)
                {
                    continue;
                }
                
                if (!colliderEnabledFlags.ContainsKey(collider))
                {
                    colliderEnabledFlags.Add(collider, collider.enabled);
                    collider.enabled = false;
                }
            }

            SetScrollViewsEnabled(false);
        }

        // Refreshed before highlights are placed, so each target's collider already carries the
        // click delegate.
        var targetMarkers = FindObjectsOfType<TutorialHighlightTargetMarker>();

        foreach (var marker in targetMarkers)
        {
            marker.Refresh();
        }

        var currentStepHighlights = view.CurrentStep.Highlights;

        if (currentStepHighlights == null)
        {
            return;
        }
        
        // Remeber the prefab ID of default prefab, because we will have to change it if we found an usabele highlight in the list.
        var highlightPrefabs = view.HighlightPrefabs;
        
        // With no prefab flagged default, the first one becomes default. HighlightPrefab is a
        // struct, so the changed copy must be written back. An empty list throws here.
        if (!highlightPrefabs.Any((arg) => arg.IsDefault))
        {
            var defaultHighlightPrefab = highlightPrefabs[0];
            
            defaultHighlightPrefab.IsDefault = true;
            
            highlightPrefabs[0] = defaultHighlightPrefab;
        }
            
        var defaultHighlightPrefabId = highlightPrefabs.Find((arg) => arg.IsDefault).ID;

        foreach (var currentHighlight in currentStepHighlights)
        {
            var highlightTargetID = currentHighlight.TargetID;
            var highlightTargetMarkers = targetMarkers.Where((arg) => arg.ID == highlightTargetID);
            // A null or empty PrefabID falls back to the default prefab.
            var highlightPrefabID = string.IsNullOrEmpty(currentHighlight.PrefabID) ? defaultHighlightPrefabId : currentHighlight.PrefabID;
            var prefab = highlightPrefabs.Find((arg) => arg.ID == highlightPrefabID).Prefab;
            
            // One highlight per marker with a matching ID; none when no marker matches.
            foreach (var marker in highlightTargetMarkers)
            {
                var highlight = Instantiate(prefab) as GameObject;
                
                // Screen-space highlights go under the view and are placed each tick by
                // UpdateHighlights. Mesh highlights sit on the marker and follow it without
                // tracking.
                if (! currentHighlight.IsMeshRenderer)
                {
                    highlight.transform.parent = view.transform;    
                }
                else
                {
                    highlight.transform.parent = marker.transform;
                }

                // Set after reparenting so the values are relative to the new parent. Angle
                // rotates only around z.
                highlight.transform.localScale = Vector3.one;
                highlight.transform.localEulerAngles = new Vector3(0, 0, currentHighlight.Angle);
                highlight.transform.localPosition = Vector3.zero;
                
                lock(highlights)
                {
                    if (! currentHighlight.IsMeshRenderer)
                    {
                        highlights.Add(highlight, marker);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a position seen by the camera under TView into the tutorial UI camera's world space via
    /// screen coordinates, with z flattened onto the UI plane. Leaves position unchanged when the
    /// target is not under TView.
    /// </summary>
    private void AdaptPositionFromSpecialView<TView>(Component comp, ref Vector3 position) where TView : Component  
    {
        var view = comp.GetComponentInParent<TView>(); 

        if (view == null)
        {
            return;
        }
        
        var cameraAtCity = view.GetComponentInChildren<Camera>();
        position = cameraAtCity.WorldToScreenPoint(position);
        var cameraAtTutorial = GetComponentInParent<UIRoot>().GetComponentInChildren<Camera>();
        position = cameraAtTutorial.ScreenToWorldPoint(position);
        position.z = 0;
    }

    public void UpdateHighlights()
    {
        lock(highlights)
        {
            foreach (var pair in highlights)
            {
                TutorialHighlightTargetMarker highlightedTargetMarker = pair.Value;
                
                if (highlightedTargetMarker == null)
                {
                    continue;
                }
                
                var collider = highlightedTargetMarker.Collider;
                Vector3 position;

                if (TutorialView.Instance.CurrentStep.Highlights == null)
                {
                    continue;
                }

                var highlight = TutorialView.Instance.CurrentStep.Highlights.Find ((h) => h.TargetID == highlightedTargetMarker.ID);

                // Here we handle the special highlights location
                if (!highlight.IsMeshRenderer)
                {    
                    // The collider is the preferable way to find the center, as it exactly defines the highlighted zone
                    // but the bounds of the collider depend on the local z position of its game object, as the 
                    // collider might have to rotate 90° on the x axis, for example, to be a plain horizontal untiy square 
                    // and still fit the scene square. So if z pos of collider is 0, the collider's square depth is in y axis,
                    // hence its bounds omit that depth, which is usually not an option for fencing the tutorial object.
                    if (collider != null && !highlight.UseWidgetBounds) 
                    {
                        // A disabled collider reports empty bounds, so it is enabled just long
                        // enough to read them. It is then set back to its prior state so a
                        // blocked collider still takes no input.
                        var wasColliderEnabled = collider.enabled;
                        collider.enabled = true;
                        position = collider.bounds.center;
                        collider.enabled = wasColliderEnabled;
                    }
                    else
                    {
                        position = NGUIMath.CalculateAbsoluteWidgetBounds(highlightedTargetMarker.transform).center;
                    }
                    
                    // Each call changes position only when the marker sits under that view.
                    this.AdaptPositionFromSpecialView<City>(highlightedTargetMarker, ref position);
                    this.AdaptPositionFromSpecialView<Map>(highlightedTargetMarker, ref position);

                    pair.Key.transform.position = position;
                }

                // Here we handle the special highlights activity
                if (highlight.Clickable)
                {
                    // Comes after the bounds read; clickable targets are re-enabled every tick
                    // so they can still be tapped.
                    if (collider != null)
                    {
                        collider.enabled = true;
                    }
                    else
                    {
                        Debug.Log(string.Format("Couldn't find collider for clickable tutorial highlight {0}", highlight.TargetID));
                    }
                }
            }
        }        
    }
    
    /// <summary>
    /// Restores the recorded collider states, skipping colliders destroyed meanwhile. It then
    /// re-enables scroll views and destroys the tracked highlight instances.
    /// </summary>
    public void Clear()
    {
        foreach (var pair in colliderEnabledFlags)
        {
            var collider = pair.Key;
            
            if (collider != null)
            {
                collider.enabled = pair.Value;
            }
        }
        
        colliderEnabledFlags.Clear();
        
        SetScrollViewsEnabled(true);

        lock(highlights)
        {
            foreach (var highlight in highlights)
            {
                Destroy(highlight.Key);
            }
            
            highlights.Clear();
        }
    }

    /// <summary>
    /// Scroll views are switched together with colliders so content can't be dragged during a
    /// blocking step.
    /// </summary>
    private void SetScrollViewsEnabled(bool isEnabled)
    {
        var scrollViews = FindObjectsOfType<UIScrollView>();

        foreach (var scrollView in scrollViews)
        {
            scrollView.enabled = isEnabled;
        }
    }

    #endregion
}
