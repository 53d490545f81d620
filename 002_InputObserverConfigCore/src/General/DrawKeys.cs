namespace Input.Observer.Config.Core.General;

/// <summary>
/// The supported trigger keys for the draw gesture mode: virtual-key codes together with the
/// config tokens they serialize as.
/// </summary>
public static class DrawKeys
{
  /// <summary>
  /// The token a <c>0</c> virtual key code serializes as.
  /// </summary>
  public const string NoneToken = "none";

  /// <summary>
  /// The order of this list is the order Allowed exposes.
  /// </summary>
  private static readonly IReadOnlyList<(uint Code, string Token)> _allowed =
  [
    (0x14, "caps_lock"),
    (0x91, "scroll_lock"),
    (0x13, "pause"),
    (0x2D, "insert"),
    (0x5D, "menu"),
    (0x7C, "f13"),
    (0x7D, "f14"),
    (0x7E, "f15"),
    (0x7F, "f16"),
    (0x80, "f17"),
    (0x81, "f18"),
    (0x82, "f19"),
    (0x83, "f20"),
    (0x84, "f21"),
    (0x85, "f22"),
    (0x86, "f23"),
    (0x87, "f24"),
  ];

  /// <summary>
  /// Gets the allowed non-zero virtual key codes with their config tokens, in a stable order.
  /// </summary>
  public static IReadOnlyList<(uint Code, string Token)> Allowed => _allowed;

  /// <summary>
  /// Checks whether <paramref name="vk"/> is one of the allowed non-zero trigger key codes.
  /// </summary>
  public static bool IsAllowed(uint vk) => _allowed.Any(entry => entry.Code == vk);

  /// <summary>
  /// Gets the config token for <paramref name="vk"/>, <see cref="NoneToken"/> for zero.
  /// </summary>
  public static string ToToken(uint vk)
    => vk == 0 ? NoneToken : _allowed.FirstOrDefault(entry => entry.Code == vk).Token ?? NoneToken;

  /// <summary>
  /// Resolves a config token back to its virtual key code, or null when the token names no
  /// supported key.
  /// </summary>
  public static uint? Parse(string token)
  {
    // The none token maps to code 0, which IsAllowed rejects and ToToken turns back into this same
    // token.
    if (token == NoneToken)
    {
      return 0;
    }

    foreach (var (code, name) in _allowed)
    {
      if (name == token)
      {
        return code;
      }
    }

    return null;
  }
}
