/*
 * Holds a user name and password, both empty by default. The copy constructor takes both from
 * another model and keeps the defaults when given null.
 */
namespace MelnoNia.Framework.Models
{
    public class CredentialsModel
    {
        public string UserName { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public CredentialsModel() { }   
        public CredentialsModel(CredentialsModel model)
        {
            if(model != null)
            {
                UserName = model.UserName;
                Password = model.Password;
            }
        }
    }
}
