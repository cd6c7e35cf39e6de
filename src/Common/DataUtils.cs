namespace Common
{
	/**
	 * @desc : 크기
	 */
	public struct Size
	{
		public int width_;
		public int height_;

		public Size(int w, int h)
		{
			this.width_ = w;
			this.height_ = h;
		}
	}	

	/**
	 * @desc : 한번의 MessageSend의 호출에 의해서 콜벡 함수를 호출된다.
	 */
	public class MsgSender
	{
		/// <summary>
		/// The method is called by name through SendMessage; a method that is missing or renamed
		/// fails only at run time.
		/// </summary>
		private UnityEngine.GameObject target_;
		private string call_function_;

		public MsgSender(UnityEngine.GameObject target, string funtion_name)
		{
			this.target_ = target;
			this.call_function_ = funtion_name;
		}

		public void Send()
		{
			//MessageSend : target의 함수를 호출한다.
			target_.SendMessage(call_function_);
		}

		public void Send(object val)
		{
			//MessageSend : target의 함수를 호출한다.
			target_.SendMessage(call_function_, val);
		}
	}
}
