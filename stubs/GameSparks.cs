/*
 * Stand-in for the GameSparks backend SDK (not rebuilt), written from the project's callers
 * (AdsSystem_ManagerParse, GameSparksController, IControlledTimer). Requests answer on a later frame
 * from the JSON file named by GAMESPARKS_DATA:
 *   {"properties": {shortCode: {...}}, "downloadables": {shortCode: url}}
 * A missing file or short code answers with HasErrors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Core
{
    /// <summary>
    /// Only a few getters exist here; the SDK's GSData also has typed getters such as GetInt,
    /// GetFloat and GetDouble, and list getters.
    /// </summary>
    public class GSData
    {
        private readonly OrderedDictionary<string, object> data = new OrderedDictionary<string, object>();

        // Entries in file order: nested objects as GSData, booleans as bool, integral numbers as long.
        public IDictionary<string, object> BaseData { get { return data; } }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(key);
        }

        public bool? GetBoolean(string key)
        {
            return Get(key) is bool b ? b : null;
        }

        public long? GetNumber(string key)
        {
            object v = Get(key);
            if (v is long l) return l;
            if (v is double d) return (long)d;
            return null;
        }

        public string GetString(string key)
        {
            object v = Get(key);
            if (v is string s) return s;
            if (v is long || v is double) return Convert.ToString(v, CultureInfo.InvariantCulture);
            return null;
        }

        public GSData GetGSData(string key)
        {
            return Get(key) as GSData;
        }

        private object Get(string key)
        {
            object v;
            return data.TryGetValue(key, out v) ? v : null;
        }

        internal static GSData FromJson(JsonElement obj)
        {
            GSData d = new GSData();
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                d.data[p.Name] = Value(p.Value);
            }
            return d;
        }

        private static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return FromJson(e);
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Value(item));
                    return list;
                default: return null;
            }
        }
    }

    // Reads the GAMESPARKS_DATA file at each request.
    internal static class GSBackend
    {
        // The entry shortCode of the section ("properties" or "downloadables"), or null.
        public static JsonElement? Find(string section, string shortCode)
        {
            string path = Environment.GetEnvironmentVariable("GAMESPARKS_DATA");
            if (string.IsNullOrEmpty(path) || !File.Exists(path) || shortCode == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement sec, entry;
                    if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty(section, out sec)
                        && sec.ValueKind == JsonValueKind.Object && sec.TryGetProperty(shortCode, out entry))
                    {
                        return entry.Clone();
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.Log("GameSparks stand-in: bad GAMESPARKS_DATA: " + e.Message);
            }
            return null;
        }

        public static void Answer<T>(Action<T> callback, T response)
        {
            if (callback != null) EngineHost.RunNextFrame(() => callback(response));
        }
    }
}

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// The responses here carry no Errors data; the SDK's responses also hold an Errors GSData that
    /// says what went wrong.
    /// </summary>
    public class GetPropertyResponse
    {
        public bool HasErrors { get; internal set; }
        public GSData Property { get; internal set; }
    }

    public class GetDownloadableResponse
    {
        public bool HasErrors { get; internal set; }
        public string Url { get; internal set; }
    }
}

namespace GameSparks.Api.Requests
{
    public class GetPropertyRequest
    {
        private string shortCode;

        public GetPropertyRequest SetPropertyShortCode(string code)
        {
            shortCode = code;
            return this;
        }

        public void Send(Action<GetPropertyResponse> callback)
        {
            JsonElement? e = GSBackend.Find("properties", shortCode);
            bool ok = e.HasValue && e.Value.ValueKind == JsonValueKind.Object;
            GSBackend.Answer(callback, new GetPropertyResponse { HasErrors = !ok, Property = ok ? GSData.FromJson(e.Value) : null });
        }
    }

    public class GetDownloadableRequest
    {
        private string shortCode;

        public GetDownloadableRequest SetShortCode(string code)
        {
            shortCode = code;
            return this;
        }

        public void Send(Action<GetDownloadableResponse> callback)
        {
            JsonElement? e = GSBackend.Find("downloadables", shortCode);
            bool ok = e.HasValue && e.Value.ValueKind == JsonValueKind.String;
            GSBackend.Answer(callback, new GetDownloadableResponse { HasErrors = !ok, Url = ok ? e.Value.GetString() : null });
        }
    }
}

namespace GameSparks.Platforms
{
    /// <summary>
    /// Has no members in this stub; the SDK's interface declares the methods its timers implement.
    /// </summary>
    public interface IGameSparksTimer
    {
    }
}

// Settings asset of the SDK; GameSparksController only holds a reference to it.
public class GameSparksSettings
{
}
