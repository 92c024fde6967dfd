/*
 * Runs asset-bundle tasks one at a time from a FIFO queue, driven by repeated calls to Run. For
 * the current task, Run polls Excute, and on completion calls End and pops the next task. When the
 * queue is empty, ABDownloadCompleted fires once and is cleared. A re-download result sends the
 * task to the back of the queue. A failure either asks the user to retry (scene tasks) or stops
 * the scheduler for good.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ABScheduler : IDisposable
{
    public ABTaskBase m_CurABTask;
    /// <summary>
    /// Invoked once when a pop finds the queue empty, then set to null, so it must be assigned
    /// again before the next batch.
    /// </summary>
    public OnEndCallback ABDownloadCompleted;
    /// <summary>
    /// Set on a zip failure or while a scene-task retry prompt is open; while true, Run never pops
    /// a new task.
    /// </summary>
    private bool bError;
    private Queue<ABTaskBase> m_ReadyTasksQueue = new Queue<ABTaskBase>();
    public ABScheduler() 
    {
    }

    //Schedule----------------------------
    public void AddABTask(ABTaskBase task)
    {
        // The owner link is set on every enqueue, including requeues of a task that already
        // belongs to this scheduler.
        task.m_Owner = this;
        m_ReadyTasksQueue.Enqueue(task);
    }

    private bool bErrorNExitGame = false;

    /// <summary>
    /// Dequeues and starts the next task, or, on an empty queue, clears m_CurABTask and raises the
    /// completion callback.
    /// </summary>
    public void PopABTask()
    {
        if (m_ReadyTasksQueue.Count == 0)
        {
            m_CurABTask = null;

            if (ABDownloadCompleted != null)
            {
                ABDownloadCompleted();
                ABDownloadCompleted = null;
            }
            return;
        }

        m_CurABTask = m_ReadyTasksQueue.Dequeue();
        m_CurABTask.Start();
    }

    public void Run()
    {
        // Nothing in this class clears this flag, so once set every later Run returns immediately.
        if( bErrorNExitGame ) return;

        if (m_CurABTask != null)
        {
            ABTaskBase.ABTaskRet ret = m_CurABTask.Excute();

            if (ret == ABTaskBase.ABTaskRet.eComplete)
            {
                m_CurABTask.End();
                // On eComplete with bZipReDownload set, the same task is restarted in place rather
                // than the queue advancing.
                if( !m_CurABTask.bZipReDownload )
                {
                    // The loaded-bundle counter is bumped only while more tasks wait, so the last
                    // task in a batch does not increment it.
                    if (m_ReadyTasksQueue.Count != 0)
                        AssetBundleManager.Instance.CurLoadedBundleCount++;

                    PopABTask();
                }
                else
                {
                    // This class never increments iZipReDownloadCnt; once it is above 2, a quit
                    // alert is shown and bError blocks further pops.
                    if (m_CurABTask.iZipReDownloadCnt > 2)
                    {
                        string zipErrorText = string.Format("{0}.zip 파일 오류입니다. 새로 설치바랍니다.",m_CurABTask.m_name);
                        KakaoManager.Instance.CallQuitAlter(zipErrorText);
                        m_CurABTask = null;
                        bError = true;
                        return;
                    }
                    else
                    {
                        m_CurABTask.bZipReDownload = false;
                        m_CurABTask.Start();                        
                    }
                }
            }
            else if (ret == ABTaskBase.ABTaskRet.eReDownLoad)
            {
                // The task is ended and moved behind all other waiting tasks, so they run before
                // its retry; its own retry count carries over.
                m_CurABTask.End();
                AddABTask(m_CurABTask);
                PopABTask();
            }
            else if (ret == ABTaskBase.ABTaskRet.eDownLoading)
            {
                
            }
            else
            {
                if (m_ReadyTasksQueue.Count != 0)
                    AssetBundleManager.Instance.CurLoadedBundleCount++;

                // A scene task is requeued and bError holds the queue until the user answers. OK
                // clears the flag and pops, which may restart this same task if it is the only one
                // queued. Cancel kills threads and quits.
                if(m_CurABTask is ABSceneTask)
                {
                    bError = true;
                    AddABTask(m_CurABTask);
                    m_CurABTask = null;
                    NGMessageBox.Inst.Open("에러", "데이터를 다운로드하는데 실패 했습니다.\n다시 다운로드 받으시겠습니까?", NGMessageBox.eMessageBoxType.okeycancel, (param) => {
                        if (param == NGMessageBox.eMessageBoxType.okey)
                        {
                            bError = false;
                            PopABTask();
                        }
                        else
                        {
                            Managers.ThreadKill();
                            Application.Quit();
                        }
                    });
                }
                else
                {
                    // Any other failed task is ended and the scheduler stops permanently through
                    // bErrorNExitGame.
                    m_CurABTask.End();
                    bErrorNExitGame = true;
                    KakaoManager.Instance.CallQuitAlter("네트워크가 불안정하여 데이터 다운로드에 실패하였습니다.\n재실행 시 데이터 이어받기가 가능 합니다.");

                    if( UIManager.Inst.ngIntro != null )
                        UIManager.Inst.ngIntro.DrawOnlyBG();

                    if( UIManager.Inst.ngPrologueManager != null )
                        UIManager.Inst.ngPrologueManager.DestroyPrologue();

                    m_CurABTask = null;
                    return;
                }
            }
        }
        else
        {
            // With no current task, the next one is popped unless bError is still set.
            if( !bError ) 
                PopABTask();
        }
    }

    public void Dispose()
    {
    }
}
