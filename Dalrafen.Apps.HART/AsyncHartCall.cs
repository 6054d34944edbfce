using System;
using System.Reflection;

namespace Dalrafen.Apps.HART {
	/// <summary>
	/// 비동기 HART 명령 호출에 대한 정보와 CallBack 을 포함하고 있는 클래스이다.
	/// </summary>
	public class AsyncHartCall : IDisposable {
		// public
		public const int Infinite = -1;

		private bool						isDisposed		= false;
		private int							_count			= 1;
		private int							_calledCount	= 0;
		private int							_calledFailCount= 0;
		private System.Reflection.PropertyInfo	property	= null;
		private AsyncHartCallBack			callBack		= null;
		private object						userData		= null;
		private bool						isRemoved		= false;

		internal bool IsDisposed {
			get { return isDisposed; }
		}

		public AsyncHartCall(System.Reflection.PropertyInfo prop, AsyncHartCallBack call) {
			_calledCount		= 0;
			_calledFailCount	= 0;
			_count				= 1;

			property			= prop;
			callBack			= call;
		}

		public AsyncHartCall (System.Reflection.PropertyInfo prop, AsyncHartCallBack call, int callTotalCount, object data) {
			_calledCount		= 0;
			_calledFailCount	= 0;
			_count				= callTotalCount;

			property			= prop;
			callBack			= call;
			userData			= data;
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~AsyncHartCall() {
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing) {
			if (isDisposed) {
				return;
			}

			// Only Dispose() clears the references; the finalizer just marks the call disposed.
			if (disposing) {
				property	= null;
				userData	= null;
				callBack	= null;
			}

			isDisposed	= true;
		}

		/// <summary>
		/// 호출한 HART 명령
		/// </summary>
		public System.Reflection.PropertyInfo Property {
			get { return property; }
			set { property = value; }
		}

		/// <summary>
		/// 호출 실패한 HART 명령 누적 수
		/// </summary>
		public int CalledFailCount {
			get { return _calledFailCount; }
		}

		/// <summary>
		/// 명령 호출의 성공실패 여부
		/// 성공 시 true, 실패 시 false
		/// 이 값에 따라서 CalledCount 가 결정됨
		/// </summary>
		public bool ExecuteFlag {
			set {
				if (value) {
					// A success resets the failure streak, so the limit of three counts only
					// consecutive failures.
					_calledFailCount = 0;
					_calledCount++;
				} else {
					_calledFailCount++;
					// With Infinite, a failure clears the success count so RequiredToRetry can
					// report true again.
					if (_count == -1) _calledCount = 0;
				}
			}
		}

		/// <summary>
		/// 호출이 실패한 명령을 재시도 해야 하는지 판단한다. 실패 횟수가 3번 이상이면 false
		/// 기본 값 = 3
		/// </summary>
		public bool RequiredToRetry {
			get {
				if (_count == -1) {
					// With Infinite, retry only while no success has been counted since the last
					// failure and fewer than three failures have come in a row.
					if (_calledCount == 0 && _calledFailCount < 3) return true;
					else return false;
				}
				else if (_calledCount < _count && _calledFailCount < 3) return true;
				else return false;
			}
		}

		/// <summary>
		/// 명령을 호출해야 하는 지 판단한다.
		/// true 반환 시 대응하는 명령을 호출한다.
		/// </summary>
		public bool RequiredToCall {
			get {
				// && binds tighter than ||, so with Infinite this is always true whatever the
				// failure count; otherwise a count of 2 stops after two successes or three
				// straight failures.
				if (_count == -1 || _calledCount < _count && _calledFailCount < 3) return true;
				else return false;
			}
		}

		/// <summary>
		/// HART 명령 응답성공 시 호출되는 Callback 함수
		/// </summary>
		public AsyncHartCallBack CallBack {
			get { return callBack; }
			set { callBack = value; }
		}

		/// <summary>
		/// Hart 명령 호출 시 입력했던 사용자 데이터 (기본값 : null)
		/// </summary>
		public object UserData {
			get { return userData; }
		}

		/// <summary>
		/// 큐에서 해당 명령을 지울 지 말지 결정합니다.
		/// </summary>
		public bool IsRemoved {
			get { return isRemoved; }
			set { isRemoved = value; }
		}
	}
}
