/*
 * Reports an import outcome through static factories: a fatal error with message and advice, a
 * list of row errors whose severity decides the summary text, a prompt needing user approval, or
 * success. ImportError records one problem at a row and field, and its type alone decides whether
 * it is fatal. The counters for added, deleted, modified, failed and skipped records add up to the
 * total.
 */
using System.Collections.Generic;
using System.Linq;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models.Responses
{
    public class ImportResponse
    {
        public bool HasErrors { get; set; }
        public bool HasFatalErrors { get; set; }
        public bool RequiresUserApproval { get; set; }

        public string ErrorMessage { get; set; }
        public string AdviceMessage { get; set; }
        public string WarnUserMessage { get; set; }
        public List<string> WarnUserDetails { get; set; }
        public List<ImportError> ImportErrors { get; set; }

        public int RecordsAdded { get; set; }
        public int RecordsDeleted { get; set; }
        public int RecordsModified { get; set; }
        public int RecordsFailed { get; set; }
        public int RecordsSkipped { get; set; }
        /// <summary>
        /// Computed on each read; e.g. 3 added, 2 modified and 1 failed give 6.
        /// </summary>
        public int RecordsTotal { get => RecordsAdded + RecordsModified + RecordsDeleted + RecordsFailed + RecordsSkipped; }

        /// <summary>
        /// Marks the response fatal with only a message and advice; ImportErrors stays null.
        /// </summary>
        public static ImportResponse Error(string message, string advice)
        {
            return new ImportResponse { HasErrors = true, HasFatalErrors = true, ErrorMessage = message, AdviceMessage = advice};
        }

        /// <summary>
        /// HasFatalErrors comes from the list, not from the count: it is true only if some entry
        /// has ErrorType Error. E.g. two warnings with fatalErrorCount 0 give HasErrors true,
        /// HasFatalErrors false and the warning texts; a null list also counts as non-fatal.
        /// </summary>
        public static ImportResponse Error(List<ImportError> errors, int fatalErrorCount)
        {
            // RecordsFailed takes the passed count as given, without checking it against the list.
            var response = new ImportResponse {HasErrors = true, ImportErrors = errors, RecordsFailed = fatalErrorCount};
            
            response.HasFatalErrors = response.ImportErrors != null && response.ImportErrors.Any(x => x.IsFatal);

            if (response.HasFatalErrors)
            {
                response.ErrorMessage = "Some orders could not be imported";
                response.AdviceMessage = "Please check that all required order data is present";
            }
            else
            {
                response.ErrorMessage = "Orders were imported with warnings";
                response.AdviceMessage = "Please verify that tours have correct information";
            }

            return response;
        }

        /// <summary>
        /// Neither error flag is set; RequiresUserApproval alone marks this outcome.
        /// </summary>
        public static ImportResponse UserAction(string warnMessage, List<string> warnDetails)
        {
            return new ImportResponse { WarnUserMessage = warnMessage, WarnUserDetails = warnDetails, RequiresUserApproval = true };
        }

        /// <summary>
        /// All counters stay 0; the flags are set explicitly though false is already their default.
        /// </summary>
        public static ImportResponse Ok()
        {
            return new ImportResponse {HasErrors = false, HasFatalErrors = false};
        }
    }

    public class ImportError
    {
        public int Row { get; set; }
        public string Message { get; set; }
        public string Field { get; set; }
        public ImportErrorType ErrorType { get; set; }
        /// <summary>
        /// Derived from ErrorType, so only Error counts as fatal; Warning and any other value do
        /// not.
        /// </summary>
        public bool IsFatal { get => ErrorType == ImportErrorType.Error; }

        public static ImportError Error(string message, string field, int row)
        {
            return new ImportError { ErrorType = ImportErrorType.Error, Message = message, Field = field, Row = row };
        }

        public static ImportError Warning(string message, string field, int row)
        {
            return new ImportError { ErrorType = ImportErrorType.Warning, Message = message, Field = field, Row = row };
        }
    }
}
