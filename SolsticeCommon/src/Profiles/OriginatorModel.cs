namespace Solstice.Common.Profiles
{
    /// <summary>
    /// Who made a profile or an assignment, named as the history log names users.
    /// </summary>
    public class OriginatorModel
    {
        public string User { get; set; } = string.Empty;

        public string Fullname { get; set; } = string.Empty;
    }
}
