namespace TorlaRio.Licenses.Models
{
    /// <summary>
    /// Die Eigenschaften einer Lizenz.
    /// </summary>
    public class LockedUser
    {
        /// <summary>
        /// Die Identifikation im Client.
        /// </summary>
        [StandardKey(KeyName = "Id")]
        public string Id { get; set; }

        /// <summary>
        /// Der letzte Benutzer, der diese Lizenz besetzt hat.
        /// </summary>
        [StandardKey(KeyName = "UserId")]
        public string UserId { get; set; }
    }
}
