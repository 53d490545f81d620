using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Input.Observer.UI.Appearance;

/// <summary>
/// Decodes a bundled style's PNG thumbnail from its binding-surface key;
/// one decode per key for the process, shared across galleries, and a missing
/// asset yields null: the tile's themed placeholder ("no preview") shows instead.
/// </summary>
/// <remarks>
/// Tiles decode at a fixed pixel width rather than the source's full size, so
/// opening a gallery does not decode every image at natural resolution.
/// </remarks>
public sealed class StyleThumbnailConverter : IValueConverter
{
    /// <summary>
    /// The cache is process-wide and never evicted; null results are cached too, so a missing asset
    /// is never looked up again.
    /// </summary>
    private static readonly ConcurrentDictionary<string, ImageSource?> Cache = new();

    /// <summary>Tile decode width in pixels.</summary>
    private const int TileDecodeWidth = 400;

    /// <inheritdoc />
    /// <param name="parameter"><c>"Large"</c> decodes at natural size;
    /// any other value decodes at the tile width.</param>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null or empty key gives null, and the placeholder shows.
        if (value is not string key || key.Length == 0)
            return null!;
        // The "L:" prefix keeps natural-size decodes apart from tile decodes of the same key;
        // k[2..] strips it again, so "abc" is stored as "L:abc" and loads "abc".
        if (parameter is string mode && mode == "Large")
            return Cache.GetOrAdd("L:" + key, static k => Load(k[2..], 0))!;
        return Cache.GetOrAdd(key, static k => Load(k, TileDecodeWidth))!;
    }

    /// <summary>Decodes a category's images ahead of time, off the UI thread.</summary>
    /// <param name="keys">Binding-surface keys to preload.</param>
    public static void Preload(IEnumerable<string> keys)
    {
        // Only tile-width entries are preloaded; cached and duplicate keys are skipped.
        var pending = keys.Where(k => k.Length > 0 && !Cache.ContainsKey(k))
            .Distinct().ToList();
        if (pending.Count > 0)
            System.Threading.Tasks.Task.Run(() =>
            {
                // GetOrAdd may run Load twice if a Convert call races this loop; only one result
                // is kept.
                foreach (var key in pending)
                    Cache.GetOrAdd(key, static k => Load(k, TileDecodeWidth));
            });
    }

    private static ImageSource? Load(string key, int decodeWidth)
    {
        // An absolute pack URI resolves the same regardless of the calling thread or assembly.
        var uri = new Uri("pack://application:,,,/Input.Observer.UI;component/Assets/Styles/" + key + ".png", UriKind.Absolute);
        try
        {
            // A missing resource can surface as a null stream or as IOException; both end in null.
            using var stream = System.Windows.Application.GetResourceStream(uri)?.Stream;
            if (stream is null)
                return null;
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.CacheOption = BitmapCacheOption.OnLoad;   // stream may dispose after EndInit
            // A width of zero keeps the natural size.
            if (decodeWidth > 0)
                image.DecodePixelWidth = decodeWidth;       // height follows aspect ratio
            image.EndInit();
            // Freezing lets an image decoded on a pool thread by Preload be used on the UI thread.
            image.Freeze();
            return image;
        }
        catch (Exception e) when (e is IOException or NotSupportedException or InvalidOperationException)
        {
            return null;   // missing or undecodable thumbnail: themed placeholder shows
        }
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
