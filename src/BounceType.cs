/// <summary>
/// Names the two kinds of bounce, Feet and SketchyFeet.
/// </summary>
public enum BounceType
{
    Feet,
    SketchyFeet
}
