/*
 * Helpers for System.Text.Json with default options and for UTF-8 Base64 text. ToObject returns
 * null for a JSON null literal. FromBase64String throws FormatException on malformed input.
 */
using System.Text;
using System.Text.Json;

namespace Jalrano.Json;

public static class JsonExtensions
{
    public static string ToJson(this object value)
    {
        return JsonSerializer.Serialize(value);
    }

    public static T? ToObject<T>(this string json)
    {
        return JsonSerializer.Deserialize<T>(json);
    }

    public static string ToBase64String(this string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string FromBase64String(this string base64)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
    }
}
