using UnityEngine;

namespace Config
{
    /// <summary>
    /// Archive read with JsonUtility from Resources/Config/&lt;name&gt;.
    /// </summary>
    public class BaseArchive<T> where T : class
    {
        private static bool autoWriteSingle = true;

        /// <summary>
        /// Whether a single archive is written back on its own.
        /// </summary>
        public static void SetAutoWriteSingle(bool state)
        {
            autoWriteSingle = state;
        }

        /// <summary>
        /// Null when there is no such file.
        /// </summary>
        public static T LoadArchiveJson(string name)
        {
            TextAsset asset = Resources.Load<TextAsset>("Config/" + name);
            if (asset == null)
            {
                return null;
            }
            return JsonUtility.FromJson<T>(asset.text);
        }
    }
}

namespace Data
{
}
