/// <summary>
/// The share button for Facebook.
/// </summary>
public class share_fb : share {
}
