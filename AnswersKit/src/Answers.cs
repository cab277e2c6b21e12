/*
 * Declares a sealed Answers kit whose share-logging method and static constructor have empty
 * bodies, so calls return without side effects.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FabricSdk;

namespace AnswersKit
{
    public sealed class Answers : FabricSdk.Kit, IAnswers, FabricSdk.IKit
    {
        /// <summary>
        /// NoInlining keeps each call a real call rather than inlined into callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogShare(string method, string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes = null) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Answers() { }
    }
}
