/*
 * Accepts a request to publish a communication event and turns it into queued work. The request is
 * checked by CommunicationRequestValidator, copied into a CommunicationContext, and passed to a
 * CommunicationPipeline built over the given runtime. The number of plans the pipeline returns is
 * reported as QueuedMessageCount. A failed validation result goes back to the caller unchanged, so
 * no pipeline runs and no exception is thrown for a bad request.
 */
using System;
using Peltavex.Framework.Communication.Core;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Processing;
using Peltavex.Framework.Communication.Processing.Validation;

namespace Peltavex.Framework.Communication.Engine
{
    public static class CommunicationEngine
    {
        public static CommunicationPublishResult Publish(
            CommunicationRuntime runtime,
            CommunicationPublishRequest request)
        {
            // Runtime is checked before validation, so a null runtime throws even when the request
            // would also fail validation.
            if (runtime == null)
            {
                throw new ArgumentNullException(nameof(runtime));
            }

            var validator = new CommunicationRequestValidator();

            var validationResult = validator.Validate(request);

            if (!validationResult.IsSuccess)
            {
                return validationResult;
            }

            var communicationContext = CreateContext(request);

            var pipeline = new CommunicationPipeline(runtime);

            var resultPlans = pipeline.Execute(communicationContext);

            return new CommunicationPublishResult
            {
                IsSuccess = true,
                CorrelationId = communicationContext.CorrelationId,
                QueuedMessageCount = resultPlans.Count,
                Message = string.Format("رویداد ارتباطی '{0}' با موفقیت پذیرفته شد.", communicationContext.EventKey)
            };
        }

        /// <summary>
        /// Must run only after validation, because the three Trim calls need non-blank keys; Data
        /// entries are copied one by one, so a later duplicate key overwrites an earlier one.
        /// </summary>
        private static CommunicationContext CreateContext(CommunicationPublishRequest request)
        {
            var context = new CommunicationContext
            {
                EventKey = request.EventKey.Trim(),
                ReferenceTypeKey = request.ReferenceTypeKey.Trim(),
                ReferenceId = request.ReferenceId.Trim(),
                OccurredAt = request.OccurredAt,
                BodyOverride = request.BodyOverride
            };

            if (request.Data != null)
            {
                foreach (var item in request.Data)
                {
                    context.Data[item.Key] = item.Value;
                }
            }

            return context;
        }
    }
}
