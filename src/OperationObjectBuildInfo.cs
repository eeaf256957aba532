/*
 * Holds one build option: the card fields, the confirm-panel text and money cost, and the type
 * reported back when it is confirmed.
 */
using System;
using UnityEngine;

class OperationObjectBuildInfo
{
    public OperationObjectBuildType Type { get; set; }
    public string Sprite { get; set; }
    public string Name { get; set; }
    public OperationObjectDataUIInfo[] Data { get; set; }
    public string Info { get; set; }
    public string Desc { get; set; }
    public float MoneyCost { get; set; }
    public int RoundCost { get; set; }
}
