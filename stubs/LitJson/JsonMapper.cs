// Stand-in for LitJson's JsonMapper: ToObject reads JSON text (through System.Text.Json's parser) into JsonData.
using System.Collections.Generic;
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            // Bad JSON throws System.Text.Json's JsonException here, a different type from the
            // LitJson.JsonException that LitJson's own reader raises, so a catch of the LitJson
            // type misses it.
            using (JsonDocument document = JsonDocument.Parse(json, options))
            {
                return Read(document.RootElement);
            }
        }

        // Numbers become int, long or double, the first that holds them, as LitJson's reader does; null stays null.
        static JsonData Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    List<KeyValuePair<string, JsonData>> members = new List<KeyValuePair<string, JsonData>>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        members.Add(new KeyValuePair<string, JsonData>(property.Name, Read(property.Value)));
                    }
                    return new JsonData(members);
                case JsonValueKind.Array:
                    List<JsonData> items = new List<JsonData>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        items.Add(Read(item));
                    }
                    return new JsonData(items);
                case JsonValueKind.String:
                    return new JsonData((object)element.GetString());
                case JsonValueKind.Number:
                    int i;
                    long l;
                    if (element.TryGetInt32(out i))
                    {
                        return new JsonData((object)i);
                    }
                    if (element.TryGetInt64(out l))
                    {
                        return new JsonData((object)l);
                    }
                    return new JsonData((object)element.GetDouble());
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JsonData((object)element.GetBoolean());
                default:
                    return null;
            }
        }
    }
}
