/*
 * Defines bodies that nest a new or an existing admin password under Password, and
 * DataModelPackage, whose Data holds any JSON value as an untyped object.
 */
namespace SolsticeRestApi.Models
{
    public class NewPasswordPackage
    {
        public NewPasswordModel Password { get; set; }
    }

    public class NewPasswordModel
    {
        public string NewAdminPassword { get; set; }
    }

    public class ExistingPasswordPackage
    {
        public ExistingPasswordModel Password { get; set; }
    }

    public class ExistingPasswordModel
    {
        public string ExistingAdminPassword { get; set; }
    }

    public class DataModelPackage
    {
        public object Data { get; set; }
    }
}
