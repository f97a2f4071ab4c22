namespace Solstice.Common.Models
{
    //This is a development model - used for development only.
    public class PutScheduledEventModelWrapper
    {
        public PutScheduledEventModel EventInfo { get; set; }
    }
}
