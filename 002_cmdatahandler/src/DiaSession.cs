/*
 * Maps a JSON object with a "type" string and a "content" array of entries holding "file" and "id"
 * strings, using Newtonsoft.Json property names.
 */
using Newtonsoft.Json;
using System;

namespace cmdatahandler
{
    public class Content
    {
        [JsonProperty("file")]
        public string File { get; set; }

        [JsonProperty("id")]
        public string ID { get; set; }
    }

    public class DiaSession
    {
        [JsonProperty("content")]
        public Content[] Content { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
