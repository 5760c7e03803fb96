using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace pelvozo
{
    /// <summary>
    /// Reads JSON documents (the diagnosis session summaries) into objects.
    /// </summary>
    public static class JsonHelper
    {
        public static T Deserialize<T>(string jsonFilePath)
        {
            using (var stream = File.OpenRead(jsonFilePath))
            {
                return Deserialize<T>(stream);
            }
        }

        /// <summary>
        /// Reads from the start of the stream when it can seek, as a stream just written by an
        /// extraction is left at its end.
        /// </summary>
        public static T Deserialize<T>(Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
            using (var jsonReader = new JsonTextReader(reader))
            {
                return JsonSerializer.CreateDefault().Deserialize<T>(jsonReader);
            }
        }
    }
}
