namespace Ixrono.Argus.Models
{
    /// <summary>
    /// A language the app can be shown in: its own name and its code ("" for the default, English).
    /// </summary>
    public class Language
    {
        public Language()
        {
        }

        /// <summary>
        /// The third argument is given empty by every caller and is not kept.
        /// </summary>
        public Language(string name, string id, string region)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; set; }

        public string Id { get; set; }
    }
}
