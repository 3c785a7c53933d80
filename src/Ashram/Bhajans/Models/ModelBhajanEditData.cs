/*
 * Holds a bhajan's category id, English and Hindi titles, and content.
 */
namespace Ashram.Bhajans.Models
{
    public class ModelBhajanEditData
    {
        public int CategoryId;
        public string TitleEnglish;
        public string TitleHindi;
        public string Content;
    }
}
