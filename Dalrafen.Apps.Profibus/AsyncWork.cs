/*
 * Tracks one Param queued for sending, together with its callback and user data, and counts
 * successful and failed sends. The caller reports each send outcome through ExecuteFlag, then
 * reads RequiredToRetry or IsExecuteRequired to decide whether to send again. A count of Infinite
 * removes the success limit. Dispose only drops the held references and marks the object disposed.
 */
using System;
using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace Dalrafen.Apps.Profibus
{
    /// <summary>処理情報
    /// </summary>
    public class AsyncWork : IDisposable
    {
        // 定義
        public const int Infinite = -1;

        /// <summary>破棄済みか否かを取得する(モジュール内プロパティ)
        /// </summary>
        internal bool IsDisposed { get { return isDisposed; } }

        // フィールド
        private bool isDisposed = false;
        private Param parameter = null;             // パラメータ
        private int count = 1;                      // 送信回数
        private int successedCount = 0;             // 送信成功回数
        /// <summary>
        /// Counts consecutive failures, because each success resets it to zero, so three failures
        /// in a row end the retries.
        /// </summary>
        private int failedCount = 0;                // 送信失敗回数
        private AsyncWorkCallBack callBack = null;  // コールバック関数
        private object userData = null;             // ユーザーデータ

        /// <summary>リソースの解放
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>デストラクタ
        /// </summary>
        ~AsyncWork()
        {
            this.Dispose(false);
        }

        /// <summary>リソースの解放
        ///  他のDisposeから呼ばれる
        /// </summary>
        /// <param name="disposing">true:リソースを直ちに解放する false:ファイナライザによって解放する</param>
        protected virtual void Dispose(bool disposing)
        {
            // Calls to Dispose after the first do nothing.
            if (isDisposed == true) return;
            // References are cleared only on explicit disposal, not when called from the
            // finalizer.
            if (disposing == true)
            {
                parameter = null;
                userData = null;
                callBack = null;
            }
            isDisposed = true;
        }

        /// <summary>処理するパラメータを取得、設定する
        /// </summary>
        public Param Parameter
        {
            get { return parameter; }
            set { parameter = value; }
        }

        /// <summary>送信完了フラグ
        /// </summary>
        public bool ExecuteFlag
        {
            set
            {
                if (value == true)
                {
                    failedCount = 0;
                    ++successedCount;
                }
                else
                {
                    ++failedCount;
                    // In Infinite mode a failure wipes the success tally, so RequiredToRetry is
                    // true again until a later success.
                    if (count == Infinite) successedCount = 0;
                }
            }
        }

        /// <summary>リトライ要求時 true
        /// </summary>
        public bool RequiredToRetry
        {
            get
            {
                if (count == Infinite)
                {
                    // Infinite mode retries only while nothing has succeeded since the last
                    // failure and fewer than three failures have occurred in a row.
                    return (successedCount == 0 && failedCount < 3) ? true : false;
                }
                else
                {
                    // Example with count 2: success, fail, fail leaves 1 success and 2 failures,
                    // so the result is true; a third fail makes 3 failures and it turns false.
                    return (successedCount < count && failedCount < 3) ? true : false;
                }
            }
        }

        /// <summary>送信要求時 true
        /// </summary>
        public bool IsExecuteRequired
        {
            // Because && binds tighter than ||, Infinite work is always reported as required,
            // whatever the failures; otherwise this is the same test as the finite retry check.
            get { return (count == Infinite || successedCount < count && failedCount < 3) ? true : false; }
        }

        /// <summary>コールバック関数を取得、設定する
        /// </summary>
        public AsyncWorkCallBack CallBack
        {
            get { return callBack; }
            set { callBack = value; }
        }

        /// <summary>ユーザーデータを取得する
        /// </summary>
        public object UserData { get { return userData; } }

        /// <summary>コンストラクタ
        /// </summary>
        /// <param name="param">処理対象のパラメータ</param>
        /// <param name="call">コールバック関数</param>
        public AsyncWork(Param param, AsyncWorkCallBack call)
        {
            this.successedCount = 0;
            this.failedCount = 0;
            // This form asks for a single successful send and sets no user data.
            this.count = 1;
            parameter = param;
            callBack = call;
        }

        /// <summary>コンストラクタ
        /// </summary>
        /// <param name="param">処理対象のパラメータ</param>
        /// <param name="call">コールバック関数</param>
        /// <param name="count">送信回数</param>
        /// <param name="data">ユーザーデータ</param>
        public AsyncWork(Param param, AsyncWorkCallBack call, int count, object data)
        {
            this.successedCount = 0;
            this.failedCount = 0;
            // Infinite (-1) means unlimited repetition; any other value is the number of
            // successful sends wanted.
            this.count = count;
            parameter = param;
            callBack = call;
            userData = data;
        }
    }
}
