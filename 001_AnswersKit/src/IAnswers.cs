using System.Collections.Generic;

namespace AnswersKit
{
    public interface IAnswers
    {
        void LogShare(string method, string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes = null);
    }
}
