namespace DraviTor.Models
{
    /// <summary>
    /// The user's saved login.
    /// </summary>
    public class Login
    {
        /// <summary>
        /// The database keeps only the latest login saved.
        /// </summary>
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
