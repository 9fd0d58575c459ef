/*
 * Each nested class stores the delegates given to its constructor and forwards every Fyber
 * callback to one of them; an error message is passed on, but the Ad argument is dropped
 * everywhere except OnAdAvailable.
 */
using System;
using FyberPlugin;

namespace DallaVo.Adverts
{
	/// <summary>
	/// Adapters from plain actions to the Fyber callback interfaces.
	/// </summary>
	public class FyberCallbackClasses
	{
		public class FyberRequestCallback : RequestCallback
		{
			Action<Ad> success;
			Action<string> error;
			
			public FyberRequestCallback(Action<Ad> success, Action<string> error)
			{
				this.success = success;
				this.error = error;
			}
			
			public void OnAdAvailable(Ad ad)
			{
				// There is no null check, so a null delegate given to the constructor throws
				// NullReferenceException when Fyber calls back.
				success(ad);
			}
			
			public void OnRequestError(string message)
			{
				error(message);
			}
		}
		
		public class FyberAdCallback : AdCallback
		{
			Action closed;
			Action completed;
			Action<string> error;
			
			public FyberAdCallback(Action closed, Action completed, Action<string> error)
			{
				this.closed = closed;
				this.completed = completed;
				this.error = error;
			}
			
			public void OnAdFinished(Ad ad)
			{
				completed();
			}
			
			public void OnAdError(Ad ad, string message)
			{
				error(message);
			}
			
			public void OnAdClosed(Ad ad)
			{
				closed();
			}
		}
	}
}
