/*
 * Runs queued AsyncWork items one at a time on a single background thread, through one shared
 * instance. Callers queue items with AddAsyncWork and call Start. The thread then loops: under the
 * list's SyncRoot lock it takes the head item, runs its CallBack when IsExecuteRequired, and
 * stores the outcome in ExecuteFlag. An item that succeeded, or failed without RequiredToRetry, is
 * taken off the head and put back at the tail if it is still required, so repeating work cycles
 * round-robin. Dispose clears the queue, aborts the thread and drops the shared instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BradaTia;

using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Devices.Params;


namespace Dalrafen.Apps.Profibus
{
	public class AsyncWorker
	{
		/// <summary>
		/// Created on the first read of Entity; FreeMemory and Dispose set it back to null, so the
		/// next read builds a fresh worker.
		/// </summary>
		private static AsyncWorker worker = null;

		/// <summary>
		/// 获取唯一的对象。
		/// </summary>
		public static AsyncWorker Entity
		{
			get
			{
				if(worker == null)
				{
					worker = new AsyncWorker();
				}
				return worker;
			}
		}

		/// <summary>
		/// 释放所有的内存空间。
		/// </summary>
		public static void FreeMemory()
		{
			if(worker != null)
			{
				worker.Dispose();
				worker = null;
			}
		}
		
		/// <summary>
		/// Shared by callers and the worker thread; each change is made under its
		/// ICollection.SyncRoot lock.
		/// </summary>
		private LinkedList<AsyncWork> workList = new LinkedList<AsyncWork>();

		private System.Threading.Thread asyncThread = null;

		/// <summary>
		/// 创建一个对象。
		/// </summary>
		public AsyncWorker()
		{
		}

		/// <summary>
		/// 添加一个异步工作项。
		/// </summary>
		/// <param name="work">异步线程对象。</param>
		public void AddAsyncWork(AsyncWork work)
		{
			if(work != null)
			{
				LinkedListNode<AsyncWork> node = new LinkedListNode<AsyncWork>(work);
				if(node != null)
				{
					// Same lock the thread takes, so an add cannot interleave with the thread's
					// remove and re-append of the head node.
					lock(((System.Collections.ICollection)this.workList).SyncRoot)
					{
						this.workList.AddLast(node);
					}
				}
			}
		}

		/// <summary>
		/// 删除当前正在等待的异步工作项，已经在工作的项目不能被删除。
		/// </summary>
		public void Clear()
		{
			if(this.workList.Count > 0)
			{
				lock(((System.Collections.ICollection)this.workList).SyncRoot)
				{
					this.workList.Clear();
				}
			}
		}

		#region 异步线程的处理过程

		private void ThreadProcess()
		{
			AsyncWork work = null;
			LinkedListNode<AsyncWork> node = null;
			bool executeFlag = false;

			int count = 0;

			while(true)
			{
				// The worker's own thread has no message loop to pump (under Mono DoEvents here
				// would read the UI thread's X events and crash).
				if (Application.MessageLoop)
					Application.DoEvents();
				//重新取出工作项，并初始化方法的结果。

				lock(((System.Collections.ICollection)this.workList).SyncRoot)
				{
					count = this.workList.Count;
				}
				
				if(this.workList.Count == 0)
				{
					// Idle polling: with nothing queued, the thread checks again every half
					// second.
					System.Threading.Thread.Sleep(500);
				}
				else
				{
					work = null;
					
					AsyncWorkResult result;
					lock(((System.Collections.ICollection)this.workList).SyncRoot)
					{
						node = this.workList.First;
						if(node != null) work = node.Value;
					}
					
					if(work != null)
					{
						if(work.IsExecuteRequired)
						{
							// Stays Uncertain when CallBack is null, and only Failure counts as
							// failure, so an item without a callback is treated as done.
							result = AsyncWorkResult.Uncertain;
							try
							{
								if(work.CallBack != null) work.CallBack(work, out result);

								if(result == AsyncWorkResult.Failure)
									executeFlag = false;
								else
									executeFlag = true;
							}
							catch
							{
								// An exception thrown by the callback counts as a failure.
								executeFlag = false;
							}
							work.ExecuteFlag = executeFlag;
						}

						//异步线程对象处理完了，从链表里删除。
						lock(((System.Collections.ICollection)this.workList).SyncRoot)
						{
							// Success removes the node and re-appends it if still required; a
							// failure with RequiredToRetry leaves it at the head, so it runs again
							// after the 100 ms pause; the List check skips a node that Clear
							// already removed.
							if((executeFlag == true || (executeFlag == false && work.RequiredToRetry == false)) && node.List != null)
							{	
								this.workList.Remove(node);
								if(work.IsExecuteRequired)
								{
									this.workList.AddLast(node);
								}
							}
						}
					}

					System.Threading.Thread.Sleep(100);
				}
			}
		}

		#endregion

		#region 外部调用的方法

		/// <summary>
		/// 启动异步处理线程。
		/// </summary>
		public void Start()
		{
			if(this.asyncThread == null)
			{
				this.asyncThread = new System.Threading.Thread(ThreadProcess);
				this.asyncThread.IsBackground = true;
			}
			try
			{
				this.asyncThread.Start();
			}
			catch(SystemException exc)
			{
				// Starting a thread twice throws ThreadStateException, and the running thread is
				// kept; after any other failure the field is dropped so the next Start builds a
				// new thread.
				if(!(exc is System.Threading.ThreadStateException))
					this.asyncThread = null;
			}
		}

		/// <summary>
		/// 关闭异步处理线程。
		/// </summary>
		public void Stop()
		{
			try
			{
				if(this.asyncThread != null)
					this.asyncThread.Abort();
			}
			catch{}
			finally
			{
				this.asyncThread = null;
			}
		}

		/// <summary>
		/// 释放所有资源。
		/// </summary>
		public void Dispose()
		{
			try
			{
				this.Clear();
				// The queue stays: an aborted thread runs on to its next lock.
				this.Stop();
			}
			catch{}
			finally
			{
				// Clears the static instance even if Dispose was called on some other object.
				worker = null;
			}
		}

		#endregion
	}
}
