/*
 * Serializable record of one ability: title, description, integer cost, and string fields for its
 * graphics and key.
 */
using System;

[Serializable]
public class ActiveAbility
{
	public string aaTitle;
	public string aaDescription;
	public int aaCost;
	public string aaGraphic;
	public string aaGraphicPc;
	public string aaDescriptionPc;
	public string aaNormalPc;
	public string aaHoverPc;
	public string aaClickedPc;
	public string aaDisabledPc;
	public string aaKeyPc;
}
