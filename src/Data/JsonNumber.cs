using LitJson;

namespace Data
{
    /// <summary>
    /// LitJson's JsonData converts to double only from a fractional literal (0.5) and to int or
    /// long only from a whole one (5), and has no float conversion at all: a cast to float binds
    /// to the long one. A table value may be written either way, so float and double members read
    /// it through here.
    /// </summary>
    public static class JsonNumber
    {
        public static double ToDouble(JsonData json)
        {
            return json.IsDouble ? (double)json : json.IsLong ? (long)json : (int)json;
        }
    }
}
