/*
 * Names five tutorial dialogues as enum values numbered 0 to 4.
 */
using UnityEngine;
using System.Xml.Serialization;

public enum DialoguerDialogues
{
	Initial_Tutorial,
	Level_1_Tutorial,
    Level_5_Tutorial,
    Level_10_Tutorial,
    /// <summary>
    /// Numbered 4 by declaration order, not 0.
    /// </summary>
    Level_0_Tutorial,
}
