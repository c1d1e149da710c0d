/// <summary>
/// The share button for Twitter.
/// </summary>
public class share_tw : share {
}
