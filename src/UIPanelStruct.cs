/*
 * Serializable data pairing a panel type with its layer and background name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIPanelStruct {

    public PanelType panelType;
    public PanelLayerType layerType;
    public string backGroundName;

}
