/// <summary>
/// Horizontal and Vertical are aliases holding the same values as FlowHorizontal and FlowVertical.
/// </summary>
public enum LayoutType { FlowHorizontal, FlowVertical, Horizontal = FlowHorizontal, Vertical = FlowVertical }
