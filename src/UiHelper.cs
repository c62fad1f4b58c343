/*
 * Shared button colours as RGB parts from 0 to 1; the three-argument Color constructor sets alpha
 * to 1.
 */
using UnityEngine;

public class UIHelper  {
    public static readonly Color BUTTON_COLOR_YELLOW = new Color(0.937254902f, 0.6392156863f, 0f);
	public static readonly Color BUTTON_COLOR_GREY = new Color(0.5019607843f, 0.5019607843f, 0.5019607843f);
	public static readonly Color BUTTON_COLOR_PINK = new Color(1f, 0.3058823529f, 0.5803921569f);
    public static readonly Color BUTTON_COLOR_BULE = new Color(0.43529411f, 0.42352941f, 1f);
}
