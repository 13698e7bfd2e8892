/*
 * Checks a publish request before any processing and reports the first problem as a failed
 * CommunicationPublishResult instead of throwing. The checks run in order: a null request first,
 * then EventKey, ReferenceTypeKey and ReferenceId, each of which must be non-blank. Passing them
 * is what lets CommunicationEngine trim those three fields.
 */
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Processing.Validation
{
    public class CommunicationRequestValidator
    {
        public CommunicationPublishResult Validate(CommunicationPublishRequest request)
        {
            if (request == null)
            {
                return CreateFailedResult("Communication request cannot be null.");
            }

            if (string.IsNullOrWhiteSpace(request.EventKey))
            {
                return CreateFailedResult("Communication EventKey is required.");
            }

            if (string.IsNullOrWhiteSpace(request.ReferenceTypeKey))
            {
                return CreateFailedResult("Communication ReferenceTypeKey is required.");
            }

            if (string.IsNullOrWhiteSpace(request.ReferenceId))
            {
                return CreateFailedResult("Communication ReferenceId is required.");
            }

            // The success result carries no message; callers look only at IsSuccess.
            return new CommunicationPublishResult
            {
                IsSuccess = true
            };
        }

        private CommunicationPublishResult CreateFailedResult(string message)
        {
            return new CommunicationPublishResult
            {
                IsSuccess = false,
                Message = message
            };
        }
    }
}
