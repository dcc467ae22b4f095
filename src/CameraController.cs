/*
 * Switches the first-person view between normal and aimed zoom by tweening the field of view of
 * the main and background cameras together. The gun view camera is turned off while zoomed, and
 * each change reports the new state and its duration to the game UI panel. The default field of
 * view is captured in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour
{
    #region Inspector Variables
    public Camera FPSCamera;
    public Camera GunViewCamera;
    public Camera BGCamera;
    [Header("瞄准的时候FOV的值")]
    public float zoomFOV = 15f;
    #endregion

    #region Private Variables
    private bool Zooming;
    private float defaultFOV;
    #endregion

    #region Public Variables
    public static CameraController Instance;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        Instance = this;
        defaultFOV = FPSCamera.fieldOfView;
    }
    #endregion

    public void StopZoom()
    {
        Zooming = false;
        GunViewCamera.enabled = true;
        float updateValue = FPSCamera.fieldOfView;
        // The tween starts from the current field of view, so stopping partway through a zoom
        // returns smoothly from the partly zoomed value. It writes the same value to both cameras
        // on every update.
        DOTween.To(() => updateValue, (x) => updateValue = x, defaultFOV, 0.3f).OnUpdate(() =>
        {
            FPSCamera.fieldOfView = updateValue;
            BGCamera.fieldOfView = updateValue;
        });

        GameUIPanel.Instance.SetZoomState(Zooming, 0.3f);
    }

    /// <summary>
    /// Unlike StopZoom, which always takes 0.3 seconds, the zoom duration is chosen by the caller.
    /// </summary>
    public void Zoom(float time)
    {
        Zooming = true;
        GunViewCamera.enabled = false;
        float updateValue = FPSCamera.fieldOfView;
        DOTween.To(() => updateValue, (x) => updateValue = x, zoomFOV, time).OnUpdate(() =>
        {
            FPSCamera.fieldOfView = updateValue;
            BGCamera.fieldOfView = updateValue;
        });

        GameUIPanel.Instance.SetZoomState(Zooming, time);
    }

    public void ReloadFinish()
    {
        Debug.Log("camera reloadfinish");
    }
}
