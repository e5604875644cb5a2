/// <summary>
/// Holds one of three mob shapes; MobFactory keys its creators by Types.
/// </summary>
public class MobType {

    public enum Types
    {
        Rectangle,
        Triangle,
        Hexagon
    }

    public Types Type { get; set; }
}
