namespace protectWeb
{
	/// <summary>The connection component a screen adds: a PWWebConnectBase with its callbacks.</summary>
	public class PWWebConnect : PWWebConnectBase
	{
		/// <summary>Called with (result, WWW) when the request ends; result is false on a transport error.</summary>
		public void AddCallBack(PWEventDelegate callback)
		{
			if (callback != null) callbacks.Add(callback);
		}

		public void ClearCallback()
		{
			callbacks.Clear();
		}
	}
}
