/*
 * Carries a cancel flag and a reason text, starting as not cancelled with an empty reason.
 */
namespace Selnetix.Communication
{
    public class ComCancelToken
    {
        public bool IsCancel { get; set; }

        public string Reason { get; set; }

        public ComCancelToken()
        {
            IsCancel = false;
            Reason = "";
        }
    }
}
