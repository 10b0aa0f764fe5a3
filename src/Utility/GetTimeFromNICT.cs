/*
 * Gets the current time from the NICT JSON service and publishes it through a ReactiveProperty
 * that subscribers reach via OnStream. Start calls GetWWW, which creates a fresh _DateTime and
 * publishes it with Error status at once if the device has no network. Otherwise it requests the
 * URL with a timeout. On success it marks the status OK and hands the body to the Start callback,
 * which converts it to a UTC date and publishes it. On failure or timeout it publishes Error
 * without a date.
 */
using System;//. TimeSpan.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;
using LitJson;
using UniRx;
using Object = UnityEngine.Object;
using DateTime = System.DateTime;

namespace UnityGame.Utility
{
	/// <summary>
	/// NICT(日本時間計測機関)から現在時刻を取得.
	/// </summary>
	public class GetTimeFromNICT : MonoBehaviour, IObservableEx<GetTimeFromNICT.DateTime>
	{
		public enum WWWStatus
		{
			None,
			OK,
			Error,
		}

		public class DateTime
		{
			public WWWStatus Status { get; set; }

			public System.DateTime NowDate { get; set; }
		}
		/// <summary>
		/// If the response takes longer than this many seconds, Timeout raises an error and the
		/// error handler publishes Error.
		/// </summary>
		const float TimeoutSec = 10f;

		const string Url = "https://ntp-a1.nict.go.jp/cgi-bin/json";

		DateTime _DateTime;

		#region RX

		/// <summary>
		/// (オブジェクト) バインド用のストリーム.
		/// </summary>
		private ReactiveProperty<DateTime> _Stream = new ReactiveProperty<DateTime>();

		/// <summary>
		/// (インターフェース) IObservableEx{DateTime}.OnStream.
		/// </summary>
		IObservable<DateTime> IObservableEx<DateTime>.OnStream()
		{
			return _Stream;
		}

		#endregion


		void Start()
		{
			//.Json.
			GetWWW(Url, (json) =>
			{
				JsonData data = JsonMapper.ToObject<JsonData>(json);

				//1970年を起点として、起点時刻に、秒数を加算する.
				_DateTime.NowDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
				// st is seconds since the Unix epoch, possibly fractional; for example, st =
				// 86400.5 gives 1970-01-02 00:00:00.5 UTC.
				_DateTime.NowDate = _DateTime.NowDate.AddSeconds(data.st);

				Debug.Log(_DateTime.NowDate);
				_Stream.Value = _DateTime;
			});
		}

		void GetWWW(string url, UnityAction<string> cb)
		{
			// A new instance on each call, so the status is None until one of the branches below
			// sets it.
			_DateTime = new DateTime();

			//.ネット接続.
			if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
			{
				_DateTime.Status = WWWStatus.Error;
				_Stream.Value = _DateTime;
				return;
			}

			// WWWオブジェクトを生成
			ObservableWWW.GetWWW(url).Timeout(System.TimeSpan.FromSeconds(TimeoutSec)).Subscribe
			(
				//.成功時.
				(www) =>
				{
					Debug.Log(www.text);
					// The status is set before the callback runs, so the value that Start
					// publishes already carries OK.
					_DateTime.Status = WWWStatus.OK;
					if (cb != null) cb(www.text);
				},

				//.エラー時.
				(ex) =>
				{
					// On error the callback is skipped and the Error status is published.
					_DateTime.Status = WWWStatus.Error;
					_Stream.Value = _DateTime;
				}
			);
		}

		[System.Serializable]
		private class JsonData
		{
			public string id = string.Empty;
			public double it = 0;
			/// <summary>
			/// Seconds since 1970 UTC; Start turns this field into NowDate.
			/// </summary>
			public double st = 0;
			public int leap = 0;
			public long next = 0;
			public int step = 0;
		}
	}
}
