/*
 * Cancellation marker accepted by SendMessageBagInSequenceCancelable; it adds nothing to
 * ComCancelToken.
 */
namespace Selnetix.MelnoNex.Protocol {
	using Selnetix.Communication;

	/// <summary>
	/// 按顺序发送消息包时的取消标识
	/// </summary>
	public class TcpComCancelToken : ComCancelToken {

		public TcpComCancelToken() {
		}
	}
}
