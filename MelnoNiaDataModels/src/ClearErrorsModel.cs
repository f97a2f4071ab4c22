/*
 * Carries one read-write boolean flag in an otherwise empty class.
 */
namespace MelnoNia.DataModels
{
    public class ClearErrorsModel
    {
        public bool ErrorsCleared { get; set; }
    }
}
