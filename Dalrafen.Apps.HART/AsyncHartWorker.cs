/*
 * Runs queued HART calls on one background thread. Callers add AsyncHartCall objects to a shared
 * linked list guarded by its SyncRoot. ThreadProcess repeatedly takes the head of that list and
 * invokes its CallBack when RequiredToCall is set, storing the outcome in ExecuteFlag. The node is
 * then rotated to the tail, dropped, or left at the head for another try. Start launches the loop,
 * Stop aborts it, and Dispose also empties the list and clears the shared instance returned by
 * Entity.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using BradaTia.FieldBus.HART;

namespace Dalrafen.Apps.HART
{
    public class AsyncHartWorker
    {
        #region AsyncHartWorker Protocol Class
        /// <summary>
        /// 异步调用列表
        /// </summary>
        private LinkedList<AsyncHartCall> callList = new LinkedList<AsyncHartCall>();

        /// <summary>
        /// 异步调用线程
        /// </summary>
        private Thread asyncThread = null;

        /// <summary>
        /// Backing field for Entity, created on first read; once it is null again, the next read
        /// builds a worker with an empty list and no thread.
        /// </summary>
        private static AsyncHartWorker worker = null;

        /// <summary>
        /// 单件
        /// </summary>
        public static AsyncHartWorker Entity
        {
            get
            {
                if (worker == null)
                {
                    worker = new AsyncHartWorker();
                }
                return worker;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AsyncHartWorker()
        {
        }

        /// <summary>
        /// 添加异步调用
        /// </summary>
        /// <param name="call">调用</param>
        public void AddAsyncHartCall(AsyncHartCall call)
        {
            if (call != null)
            {
                LinkedListNode<AsyncHartCall> node = new LinkedListNode<AsyncHartCall>(call);

                if (node != null)
                {
                    // All list access locks the non-generic ICollection.SyncRoot, so this must
                    // stay the same lock object used by ClearList and ThreadProcess.
                    lock (((System.Collections.ICollection)callList).SyncRoot)
                    {
                        this.callList.AddLast(node);
                    }
                }
            }
        }

        /// <summary>
        /// 清空列表
        /// </summary>
        public void ClearList()
        {
            // The Count check runs before the lock, so an empty list is returned from without
            // locking.
            if (this.callList.Count > 0)
            {
                lock (((System.Collections.ICollection)callList).SyncRoot)
                {
                    this.callList.Clear();
                }
            }
        }
        #endregion

        #region AsyncHartWorker Thread Process Method
        /// <summary>
        /// 线程业务方法
        /// </summary>
        private void ThreadProcess()
        {
            //执行调用
            AsyncHartCall call = null;
            LinkedListNode<AsyncHartCall> node = null;

            //失败标记
            bool isOk = false;
            int licount = 0;

            //线程循环
            while (true)
            {
                // The worker's own thread has no message loop to pump (under Mono DoEvents here
                // would read the UI thread's X events and crash).
                if (Application.MessageLoop)
                    Application.DoEvents();
                lock (((System.Collections.ICollection)callList).SyncRoot)
                {
                    licount = this.callList.Count;
                }
                // With nothing queued, the loop checks again every 500 ms.
                if (this.callList.Count == 0)
                {
                    Thread.Sleep(500);
                    continue;
                }

                call = null;
                // Only the head is read under the lock, and the lock is released before the
                // callback runs, so other threads can add or clear calls meanwhile.
                lock (((System.Collections.ICollection)callList).SyncRoot)
                {
                    node = this.callList.First;
                    if (node != null) call = node.Value;
                }

                if (call != null)
                {
                    // A call with RequiredToCall false is not run; isOk then keeps its value from
                    // the previous iteration and that value feeds the removal test below.
                    if (call.RequiredToCall)
                    {
                        //HART SYNC Call
                        AsyncHartCallResult rslt = AsyncHartCallResult.Uncertain;
                        try
                        {
                            // A null CallBack leaves rslt as Uncertain, which counts as success;
                            // only Failure or a thrown exception marks the call as failed.
                            if (call.CallBack != null) call.CallBack(call, out rslt);
                            if (rslt == AsyncHartCallResult.Failure)
                                isOk = false;
                            else
                                isOk = true;
                        }
                        catch
                        {
                            isOk = false;
                        }
                        call.ExecuteFlag = isOk;
                    }

                    //如果成功或不需要重试则移到链表后面
                    lock (((System.Collections.ICollection)callList).SyncRoot)
                    {
                        // node.List is null when ClearList emptied the list while the callback
                        // ran, and the node is then left alone. A failed call with RequiredToRetry
                        // stays at the head and is retried next pass, holding back every call
                        // behind it. Otherwise the node is removed and re-appended only when
                        // RequiredToCall is set, so repeating calls take turns in order.
                        if ((isOk || !call.RequiredToRetry) && node.List != null)
                        {
                            this.callList.Remove(node);
                            if (call.RequiredToCall)
                                this.callList.AddLast(node);
                        }
                    }
                }
                // Keeps successive calls at least 100 ms apart.
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// 启动线程
        /// </summary>
        public void Start()
        {
            // An existing thread object is reused; starting it again throws ThreadStateException,
            // which is ignored and keeps that thread.
            if (this.asyncThread == null)
            {
                this.asyncThread = new Thread(new ThreadStart(ThreadProcess));
                this.asyncThread.IsBackground = true;
            }
            try
            {
                this.asyncThread.Start();
            }
            catch (SystemException ex)
            {
                // Any other SystemException drops the thread, so the next Start creates a new one.
                if (!(ex is ThreadStateException)) this.asyncThread = null;
            }
        }

        /// <summary>
        /// 停止线程
        /// </summary>
        public void Stop()
        {
            try
            {
                // Errors from Abort are ignored and the field is cleared either way, letting a
                // later Start build a fresh thread.
                if (this.asyncThread != null) this.asyncThread.Abort();
            }
            catch
            {
            }
            finally
            {
                this.asyncThread = null;
            }
        }

        #endregion

        /// <summary>
        /// Empties the queue, stops the thread and resets the singleton, so Entity then builds a
        /// new worker.
        /// </summary>
        public void Dispose()
        {
            try
            {
                ClearList();
                // The queue stays: an aborted thread runs on to its next lock.
                Stop();
            }
            catch
            {
            }
            finally
            {
                // Cleared in finally, so Entity hands out a new worker even if clearing or
                // stopping threw.
                worker = null;
            }
        }
    }
}
