/*
 * Runs a native speech recognizer in msc.dll on 16 kHz, 16-bit mono audio, taken live from capture
 * device 0 or read from a WAV or PCM file. The constructor starts the engine with one
 * configuration string and sets up capture. iatStart opens a session, hooks the capture callback
 * and starts a polling thread. The callback feeds each buffer into the session according to the
 * endpoint status the engine writes back, while the polling thread watches that shared status,
 * drains results once speech ends, and opens a new session for the next utterance. Text reaches
 * callers through DataArrived, progress through RecRunning and RecEpStates, and the end of
 * recognition through ISREnd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using NAudio.Wave;
using System.IO;
using System.Runtime.InteropServices; //托管于非托管的相互

namespace iFlyDotNet
{
    /*语音识别的状态组合 每个参数决定下一轮操作 在StateCheck中*/
    /*音频的状态*/
    public enum AudioStatus
    {
        /// <summary>
        /// Flags passed to QISRAudioWrite to mark where a chunk sits in the stream; the class
        /// itself only ever sends FIRST, CONTINUE and LAST.
        /// </summary>
        ISR_AUDIO_SAMPLE_INIT = 0x00,
        ISR_AUDIO_SAMPLE_FIRST = 0x01, //开始
        ISR_AUDIO_SAMPLE_CONTINUE = 0x02,
        ISR_AUDIO_SAMPLE_LAST = 0x04, //结束       
        ISR_AUDIO_SAMPLE_SUPPRESSED = 0x08,
        ISR_AUDIO_SAMPLE_LOST = 0x10,
        ISR_AUDIO_SAMPLE_NEW_CHUNK = 0x20,
        ISR_AUDIO_SAMPLE_END_CHUNK = 0x40,
        /// <summary>
        /// 0x7F is the OR of the seven flags above: 0x01+0x02+0x04+0x08+0x10+0x20+0x40.
        /// </summary>
        ISR_AUDIO_SAMPLE_VALIDBITS = 0x7F,
    }
    /*  这个标志位可以判断用户是否开始说话，如果用户没有进入讲话状态，那么可以提示请开始说话 */
    public enum EpStatus
    {
        /// <summary>
        /// These values cross the native boundary as plain ints through a ref argument, so they
        /// must keep exactly these numbers, including the gap at 2.
        /// </summary>
        ISR_EP_NULL = -1,//为空
        ISR_EP_LOOKING_FOR_SPEECH = 0,//开始获取语音
        ISR_EP_IN_SPEECH = 1,//开始说话
        ISR_EP_AFTER_SPEECH = 3,//说话完成
        ISR_EP_TIMEOUT = 4,
        ISR_EP_ERROR = 5,
        ISR_EP_MAX_SPEECH = 6,
    }

    /// <summary>
    /// 语音识别类 听写 采用16k采样
    /// </summary>
    public class iFlyISR
    {
        #region 识别动态库
        /// <summary>
        /// P/Invoke entry points using StdCall; string arguments are marshalled as ANSI, the
        /// DllImport default, and session ids come back as IntPtr and are turned into managed
        /// strings before being passed in again.
        /// </summary>
        private class ASRDll
        {
            [DllImport("msc.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int QISRInit(string configs);
            [DllImport("msc.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr QISRSessionBegin(string grammarList, [MarshalAs(UnmanagedType.LPStr)] string _params, ref int errorCode);
            [DllImport("msc.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int QISRGrammarActivate(string sessionID, string grammar, string type, int weight);
            /// <summary>
            /// waveData must point to unmanaged memory holding waveLen bytes; epStatus and
            /// recogStatus are overwritten in place, and that is the only way the class learns the
            /// endpoint and recognition state.
            /// </summary>
            [DllImport("msc.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int QISRAudioWrite(string sessionID, IntPtr waveData, uint waveLen, AudioStatus audioStatus, ref EpStatus epStatus, ref RecogStatus recogStatus);
            /// <summary>
            /// A zero pointer with a success code means no text was ready on this call, so every
            /// caller loops until rsltStatus reaches ISR_REC_STATUS_SPEECH_COMPLETE.
            /// </summary>
            [DllImport("msc.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr QISRGetResult(string sessionID, ref RecogStatus rsltStatus, int waitTime, ref int errorCode);
            [DllImport("msc.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int QISRSessionEnd(string sessionID, string hints);
            [DllImport("msc.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int QISRGetParam(string sessionID, string paramName, string paramValue, ref uint valueLen);
            [DllImport("msc.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int QISRFini();
        }
        #endregion
        #region  事件部分
        /// <summary>
        /// Carries one piece of recognised text, or, for RecRunning, the status line that
        /// StateCheck builds.
        /// </summary>
        public class DataArrivedEventArgs : EventArgs
        {
            public string result;
            public DataArrivedEventArgs(string rs)
            {
                result = rs;
            }
        }
        /// <summary>
        /// Raised for each non-empty result on whichever thread fetched it: the polling thread in
        /// live mode, or the thread running StopRecoding or Audio2Txt.
        /// </summary>
        public event EventHandler<iFlyISR.DataArrivedEventArgs> DataArrived;
        //连续识别的返回事件
        public event EventHandler<iFlyISR.DataArrivedEventArgs> RecRunning;
        
        /// <summary>
        /// Raised on every polling pass: true for any endpoint status except LOOKING_FOR_SPEECH, so
        /// the NULL state before the first write also reports true.
        /// </summary>
        public event EventHandler<bool> RecEpStates;
        
        /// <summary>
        /// 停止录音事件
        /// </summary>
        public event EventHandler ISREnd;

        #endregion

        public string appid;
        public int rate;
        public string auf;
        /// <summary>
        /// Always device 0 in the 16 kHz format; its DataAvailable handler stays attached only
        /// while a live session runs.
        /// </summary>
        private WaveIn wis;
        /// <summary>
        /// The capture callback reads this id, and the polling thread replaces it after each
        /// utterance.
        /// </summary>
        private string sess_id;
        /// <summary>
        /// Passed unchanged to every QISRSessionBegin, in live mode and for files.
        /// </summary>
        private string sess_param;
        /// <summary>
        /// Passed to QISRInit in the constructor and again on every re-initialisation of the
        /// engine.
        /// </summary>
        private string acot_param;
        private WaveFormat pcmconfig;
        private uint bytelength;
        
        private AudioStatus Status = AudioStatus.ISR_AUDIO_SAMPLE_CONTINUE;//音频状态
        /// <summary>
        /// Written by QISRAudioWrite in the capture callback and reset to ISR_EP_NULL by StateCheck
        /// after each utterance, which makes the next callback open the new session with a FIRST
        /// chunk.
        /// </summary>
        private EpStatus Ep_status = EpStatus.ISR_EP_NULL;
        /// <summary>
        /// Updated by audio writes and result fetches; StateCheck's drain loop stops once it
        /// reaches SPEECH_COMPLETE.
        /// </summary>
        private RecogStatus Rec_status = RecogStatus.ISR_REC_NULL;
        /// <summary>
        /// Guards iatStart and iatStop so that repeated calls do nothing; StopRecoding clears it as
        /// well.
        /// </summary>
        public bool voice_flag = false; //表明是否正在识别
        
        
        private bool getresult_timeout = false;//GetResulth超时
        private bool rsl_getting = false;//识别结果正在获取 
        /*超时检测线程 分开运行QISRGetResult，即获取结果线程*/
        private System.Threading.Thread satecheck = null;

 
      

        #region 类的打开 初始化
        /// <summary>
        /// Chunk size in bytes for file recognition: at 16 kHz, 16-bit mono (32000 bytes/s), 20480
        /// bytes is 640 ms of audio.
        /// </summary>
        const int BUFFER_NUM = 20480;  
        /// <summary>
        /// Base delay in milliseconds: Audio2Txt sleeps 500 ms between chunks and 200 ms between
        /// final polls, StopRecoding 200 ms; it is also passed as the QISRGetResult wait in
        /// Audio2Txt.
        /// </summary>
        const int waitTime = 1000;
        /// <summary>
        /// c1 goes to QISRInit and c2 is kept for QISRSessionBegin; the engine is initialised only
        /// once here, so a failure throws before any session can begin.
        /// </summary>
        public iFlyISR(string c1, string c2)
        {
            acot_param = c1;
            sess_param = c2;
            int dwSampleRate = 16000;
            int bitsPerSample = 16;
            int channels = 1;
            pcmconfig = new WaveFormat(dwSampleRate, bitsPerSample, channels);
            /*初始设置*/
            for (int device = 0; device < WaveIn.DeviceCount; device++)
            {
                // Prints each device to the console for diagnosis; the capture set up below still
                // always uses device 0.
                var cap = WaveIn.GetCapabilities(device);
                Console.WriteLine("Device {0}: {1}, {2} channels", device, cap.ProductName, cap.Channels);
            }

            wis = new WaveIn();
            wis.DeviceNumber = 0;
            wis.WaveFormat = pcmconfig;
            wis.BufferMilliseconds = 500;//duration of each callback
            // 16000 samples/s × 2 bytes × 0.5 s = 16000 bytes per callback.
            bytelength = (uint)(dwSampleRate * (bitsPerSample / 8) * (wis.BufferMilliseconds / 1000.0f));//录制音频时  每次回调所获取的byte数
            // Runs after capture is configured; a non-success code throws with the code's enum
            // name.
            int rec_ret = ASRDll.QISRInit(acot_param);
           
            if (rec_ret != (int)(ErrorCode.MSP_SUCCESS))
                throw new Exception("QISP初始化失败，错误代码:" + ((ErrorCode)rec_ret).ToString("G"));
        }
        /// <summary>
        /// Ends a polling thread that is still alive when the object is finalised.
        /// </summary>
        ~iFlyISR()
        {
            if (satecheck != null && satecheck.IsAlive)
            {
                satecheck.Abort();
            }
        }
        #endregion

        #region 连续语音识别
        /// <summary>
        /// 语音识别开始
        /// </summary>
        public void iatStart() //开启语音识别 
        {
            if (!voice_flag)
            {
                Console.WriteLine("iatstart...");
                int errorCode = -1;
                // The session is begun before recording starts, so every callback has a session id.
                sess_id = iFlyTTS.Ptr2Str(ASRDll.QISRSessionBegin(string.Empty, sess_param, ref errorCode));
                if (errorCode != (int)ErrorCode.MSP_SUCCESS)
                    throw new Exception("QISRSessionBegin失败，错误代码:" + ((ErrorCode)errorCode).ToString("G"));
                // Attached on each start and removed in iatStop by a new delegate for the same
                // method, which works because delegates compare equal by target and method.
                wis.DataAvailable += new EventHandler<WaveInEventArgs>(wis_DataAvailable);
                wis.StartRecording();
                voice_flag = true;
                // A foreground thread by default, so it keeps the process alive until iatStop or
                // StopRecoding aborts it.
                satecheck = new System.Threading.Thread(new System.Threading.ThreadStart(StateCheck));
                satecheck.Start();
            }
        }
        /// <summary>
        /// 语音识别结束
        /// </summary>
        public void iatStop()//结束录音
        {
            if (voice_flag)
            {
                // The polling thread is aborted first so that it cannot begin a new session after
                // this one is ended.
                satecheck.Abort();
                Console.WriteLine("iatstop...");
                int ret = ASRDll.QISRSessionEnd(sess_id, string.Empty);
                ISREnd?.Invoke(this, new EventArgs());
                wis.DataAvailable -= new EventHandler<WaveInEventArgs>(wis_DataAvailable);
                wis.StopRecording();
                voice_flag = false;
            }
        }

        #endregion
  
        #region state Check自动检测
        /// <summary>
        /// 通过状态检测形成识别的流程
        /// </summary>
        private void StateCheck() 
        {           
            // Loops until the thread is aborted or a session fails to close.
            while(true)
            {
                if (Ep_status != EpStatus.ISR_EP_LOOKING_FOR_SPEECH)
                {                     
                    RecEpStates?.Invoke(this, true);
                }                            
                else
                {
                    RecEpStates?.Invoke(this, false);
                }                                    
                // AFTER_SPEECH or TIMEOUT means the engine found the end of the utterance; no more
                // audio reaches this session, because the capture callback writes only in NULL,
                // LOOKING_FOR_SPEECH and IN_SPEECH.
                if (Ep_status == EpStatus.ISR_EP_AFTER_SPEECH || Ep_status == EpStatus.ISR_EP_TIMEOUT)
                {
                    rsl_getting = true;
                    int errorCode = -1;
                    // An empty LAST write closes the audio stream so the engine can finish; its
                    // return code is overwritten by the first fetch below.
                    errorCode = ASRDll.QISRAudioWrite(sess_id, IntPtr.Zero, 0, AudioStatus.ISR_AUDIO_SAMPLE_LAST, ref Ep_status, ref Rec_status);
                    // Counts successful fetches that returned no text; the 21st such fetch ends
                    // the wait, after about 4 s, since each empty pass sleeps 100 ms twice.
                    int flag_cnt = 0;
                    do
                    {
                        // A wait of 0 makes each call return at once; text arrives in pieces, and
                        // each piece is raised separately.
                        IntPtr _back = ASRDll.QISRGetResult(sess_id, ref Rec_status, 0, ref errorCode);                       
                        if (errorCode == (int)(ErrorCode.MSP_SUCCESS))
                        {
                            /*获取成功 事件返回*/
                            if (_back != IntPtr.Zero)
                            {
                                string back_rs = iFlyTTS.Ptr2Str(_back);
                                DataArrived?.Invoke(this, new DataArrivedEventArgs(back_rs));
                                System.Console.WriteLine("frome state check thread: " + back_rs); 
                            }
                            else
                            {
                                flag_cnt++;
                                Thread.Sleep(100);
                                System.Console.Write(string.Format("【Try to Get {0} Times】", flag_cnt));
                                if (flag_cnt > 20)
                                {
                                    break;   //跳出
                                }
                            }
                        }
                        else
                        {
                            System.Console.WriteLine(string.Format("<-ERROR->:  ret:{0} rec_state{1}", errorCode, Rec_status));
                            break;  //发生错误 跳出
                        }
                        Thread.Sleep(100);
                    }
                    while (Rec_status != RecogStatus.ISR_REC_STATUS_SPEECH_COMPLETE);
                    // A drain that gave up re-initialises the whole engine instead of ending the
                    // session; after an error break or SPEECH_COMPLETE the session is ended
                    // normally, and either way errorCode decides whether a new session begins.
                    if (flag_cnt > 20)
                    {
                        errorCode = ASRDll.QISRFini();
                        errorCode = ASRDll.QISRInit(acot_param);
                    }
                    else
                    {
                        errorCode = ASRDll.QISRSessionEnd(sess_id, string.Empty);
                    }

                    // The begin code of the new session is only printed, not checked, before
                    // polling goes on.
                    if (errorCode == (int)(ErrorCode.MSP_SUCCESS))
                    {                      
                        //开启新一轮连续识别  状态设置为空
                        Ep_status = EpStatus.ISR_EP_NULL;
                        Rec_status = RecogStatus.ISR_REC_NULL;
                        sess_id = iFlyTTS.Ptr2Str(ASRDll.QISRSessionBegin(string.Empty, sess_param, ref errorCode));
                        System.Console.WriteLine(string.Format("begin session info:{0}", errorCode));
                    }
                    else
                    {
                        System.Console.WriteLine(string.Format("【<-ERROR->:QISRSessionEnd】:  ret:{0} rec_state{1}", errorCode, Rec_status));
                        // Leaving the loop ends the polling thread, while voice_flag stays true,
                        // so iatStop still runs its cleanup.
                        break;
                    }
                    rsl_getting = false; 
                }
                Thread.Sleep(300); 
                // Status line with the session id, both states and the audiolist count, raised on
                // every pass.
                RecRunning?.Invoke(this, new DataArrivedEventArgs(string.Format("ssid:{0} epstate:{1} recstate:{2} audiolist:<{3}>", sess_id, Ep_status, Rec_status, audiolist.Count)));
            }      
        }

        private void StateCheck_old()
        {
            int errorCode = -1;
            uint _len = bytelength;
            while (true)
            {
                if (audiolist.Count > 2)
                {
                    IntPtr _frame = audiolist[audiolist.Count - 2];
                    if (Ep_status == EpStatus.ISR_EP_NULL)
                    {
                        errorCode = ASRDll.QISRAudioWrite(sess_id, _frame, _len, AudioStatus.ISR_AUDIO_SAMPLE_FIRST, ref Ep_status, ref Rec_status);
                    }
                    else if (Ep_status == EpStatus.ISR_EP_LOOKING_FOR_SPEECH)
                    {
                        errorCode = ASRDll.QISRAudioWrite(sess_id, _frame, _len, AudioStatus.ISR_AUDIO_SAMPLE_CONTINUE, ref Ep_status, ref Rec_status);

                    }
                    else if (Ep_status == EpStatus.ISR_EP_IN_SPEECH)
                    {
                        errorCode = ASRDll.QISRAudioWrite(sess_id, _frame, _len, AudioStatus.ISR_AUDIO_SAMPLE_CONTINUE, ref Ep_status, ref Rec_status);
                    }
                    else if (Ep_status == EpStatus.ISR_EP_AFTER_SPEECH || Ep_status == EpStatus.ISR_EP_TIMEOUT)
                    {

                        do
                        {
                            GetResult();
                        }
                        while (Rec_status != RecogStatus.ISR_REC_STATUS_SPEECH_COMPLETE);
                        //结束本轮识别会话
                        errorCode = ASRDll.QISRSessionEnd(sess_id, string.Empty);
                        //开启新一轮连续识别  状态设置为空
                        Ep_status = EpStatus.ISR_EP_NULL;
                        Rec_status = RecogStatus.ISR_REC_NULL;
                        sess_id = iFlyTTS.Ptr2Str(ASRDll.QISRSessionBegin(string.Empty, sess_param, ref errorCode));
                    }
                }           
                Thread.Sleep(waitTime); 
                Console.WriteLine(string.Format("{0} {1} ",Ep_status,Rec_status));    
                RecRunning(this, new DataArrivedEventArgs(string.Format("{0} {1}", Ep_status, Rec_status)));  
            }         
        }
        #endregion


        /// <summary>
        /// 停止录音
        /// </summary>
        public void StopRecoding()
        {
            // Like iatStop, the polling thread and the audio handler end before the last write.
            if (satecheck != null && satecheck.IsAlive)
                satecheck.Abort();
            wis.DataAvailable -= new EventHandler<WaveInEventArgs>(wis_DataAvailable);
            wis.StopRecording();
            // These locals hide the fields of the same names, so the final write and fetches use
            // fresh state and leave the shared Ep_status and Rec_status unchanged.
            AudioStatus Status = AudioStatus.ISR_AUDIO_SAMPLE_LAST;
            EpStatus Ep_status = EpStatus.ISR_EP_NULL;
            RecogStatus Rec_status = RecogStatus.ISR_REC_NULL;
            RecogStatus Get_Rec_status = RecogStatus.ISR_REC_NULL;
            // An empty LAST write closes the current session's stream; a failure throws before the
            // session is ended.
            int errorCode = ASRDll.QISRAudioWrite(sess_id, IntPtr.Zero, 0, Status, ref Ep_status, ref Rec_status);
            if (errorCode != (int)(ErrorCode.MSP_SUCCESS))
                throw new Exception("QISRAudioWrite write last audio err,errCode=" + ((ErrorCode)errorCode).ToString("G"));
            // Unlike StateCheck this loop has no retry limit: it runs until SPEECH_COMPLETE or
            // until a failed fetch throws.
            do
            {
                IntPtr _back = ASRDll.QISRGetResult(sess_id, ref Get_Rec_status, 0, ref errorCode);
                if (errorCode != (int)(ErrorCode.MSP_SUCCESS))
                    throw new Exception("QISRGetResult err,errCode=" + ((ErrorCode)errorCode).ToString("G"));
                if (_back != IntPtr.Zero)
                {
                    string _result = iFlyTTS.Ptr2Str(_back);
                    DataArrived?.Invoke(this, new DataArrivedEventArgs(_result));
                    System.Console.WriteLine("传完音频后返回结果！-->" + _result);
                }
                Thread.Sleep(waitTime / 5);
            }
            while (Get_Rec_status != RecogStatus.ISR_REC_STATUS_SPEECH_COMPLETE);
            //结束本轮识别会话
            errorCode = ASRDll.QISRSessionEnd(sess_id, string.Empty);
            //本次识别完毕，引擎重新初始化，以便再次识别
            errorCode = ASRDll.QISRFini();
            // Finalising and re-initialising lets a later iatStart begin on a fresh engine, and
            // clearing voice_flag next allows that start.
            errorCode = ASRDll.QISRInit(acot_param);
            voice_flag = false;
            ISREnd?.Invoke(this, new EventArgs());
           
        }

        private void GetResult()
        {
            int errorCode = -1;
            IntPtr _back = ASRDll.QISRGetResult(sess_id, ref Rec_status, 0, ref errorCode);
            if (errorCode != (int)(ErrorCode.MSP_SUCCESS))
            {
                Console.WriteLine(string.Format("ret:{0} rec_state{1}", errorCode, Rec_status));
                return;
            }
            else
            {
                if (_back != IntPtr.Zero)
                {
                    string _result = iFlyTTS.Ptr2Str(_back);
                    DataArrived?.Invoke(this, new DataArrivedEventArgs(_result));
                    Console.WriteLine(_result);
                }
            }
        }


       

        

        private void resulttime()
        {
            Thread.Sleep(2);//（ms） 识别时间过长  超时
            getresult_timeout = true;
        }
        //语音流
        private void wis_DataAvailable(object sender, WaveInEventArgs e)
        {
            
            int errorCode = -1;
            // Each buffer is copied into new unmanaged memory because QISRAudioWrite takes a raw
            // pointer, and it is freed at the end of the call; a full 500 ms buffer is 16000
            // bytes.
            IntPtr _frame = Marshal.AllocHGlobal(e.BytesRecorded);                            
            Marshal.Copy(e.Buffer, 0, _frame, e.BytesRecorded);//获取到音频流  
            // The first buffer of a session goes as FIRST and later ones as CONTINUE; in
            // AFTER_SPEECH, TIMEOUT or any other state the buffer is dropped and StateCheck
            // finishes the utterance.
            if (Ep_status == EpStatus.ISR_EP_NULL) //语音为空
            {                
                errorCode = ASRDll.QISRAudioWrite(sess_id, _frame, (uint)e.BytesRecorded, AudioStatus.ISR_AUDIO_SAMPLE_FIRST, ref Ep_status, ref Rec_status);               
            }                   
            else if (Ep_status == EpStatus.ISR_EP_LOOKING_FOR_SPEECH)//检测到音频 
            {
               
                errorCode = ASRDll.QISRAudioWrite(sess_id, _frame, (uint)e.BytesRecorded, AudioStatus.ISR_AUDIO_SAMPLE_CONTINUE, ref Ep_status, ref Rec_status);                
            }
                
            else if (Ep_status == EpStatus.ISR_EP_IN_SPEECH) //开始说话
            {
                
                errorCode = ASRDll.QISRAudioWrite(sess_id, _frame, (uint)e.BytesRecorded, AudioStatus.ISR_AUDIO_SAMPLE_CONTINUE, ref Ep_status, ref Rec_status);                
            }
           
            Marshal.FreeHGlobal(_frame);   
        }

        List<IntPtr> audiolist = new List<IntPtr>();//缓存一个相当于几秒的音频


        #region 利用文件
        /// <summary>
        /// Matches Audio2Txt's signature so it can be started through BeginInvoke.
        /// </summary>
        delegate void dltSpeek(string inFile, string outfile = null);
        /// <summary>
        /// 音频转文字异步执行
        /// </summary>
        /// <param name="inFile"></param>
        /// <param name="outFile"></param>
        public void Audio2TxtAsync(string inFile, string outFile = null)
        {
            // BeginInvoke runs Audio2Txt on a thread-pool thread and returns at once; results
            // arrive only through the events.
            dltSpeek _dlt = new dltSpeek(Audio2Txt);
            _dlt.BeginInvoke(inFile, outFile, null, null);
        }
        /// <summary>
        /// 把音频变成文字
        /// </summary>
        /// <param name="inFile">*.wav.pcm</param>
        /// <param name="outFile"></param>
        public void Audio2Txt(string inFile, string outFile = null)
        {
            int errorCode = 0;
            string rs = "";
            try
            {
                // 与iatStart一样，先用sess_param开启本次识别会话
                sess_id = iFlyTTS.Ptr2Str(ASRDll.QISRSessionBegin(string.Empty, sess_param, ref errorCode));
                if (errorCode != (int)ErrorCode.MSP_SUCCESS)
                    throw new Exception("QISRSessionBegin失败，错误代码:" + ((ErrorCode)errorCode).ToString("G"));
                if (!File.Exists(inFile))
                    throw new Exception("文件" + inFile + "不存在！");
                // Only the last three characters are compared, case-insensitively, so "a.wav" and
                // "B.PCM" both pass; a path shorter than three characters makes Substring throw,
                // which the catch below prints.
                if (inFile.Substring(inFile.Length - 3, 3).ToUpper() != "WAV" && inFile.Substring(inFile.Length - 3, 3).ToUpper() != "PCM")
                    throw new Exception("音频文件格式不对！");
                FileStream fs = new FileStream(inFile, FileMode.Open);
                if (inFile.Substring(inFile.Length - 3, 3).ToUpper() == "WAV")
                    fs.Position = 44;   //wav跳过文件头
                byte[] buffer = new byte[BUFFER_NUM];
                // A single unmanaged buffer is reused for every chunk and freed before the final
                // fetch loop.
                IntPtr _ptr = Marshal.AllocHGlobal(BUFFER_NUM);//开辟空间给非托管指针        
                AudioStatus _status = AudioStatus.ISR_AUDIO_SAMPLE_CONTINUE;
                //识别状态
                EpStatus _eps = EpStatus.ISR_EP_NULL;
                RecogStatus _rec_status = RecogStatus.ISR_REC_NULL;
                RecogStatus _get_rec_status = RecogStatus.ISR_REC_NULL;
                // Each pass sends up to 20480 bytes; a 100000-byte body takes five passes: 4 ×
                // 20480 plus 18080.
                while (fs.Position != fs.Length)
                {
                    int _readSize = fs.Read(buffer, 0, BUFFER_NUM);                    
                    // The whole buffer is copied, but only _readSize bytes are declared to the
                    // engine, so stale bytes left after a short last read are not sent.
                    Marshal.Copy(buffer, 0, _ptr, buffer.Length);
                    // Every chunk, including the first, is sent as CONTINUE to the session begun
                    // above.
                    errorCode = ASRDll.QISRAudioWrite(sess_id, _ptr, (uint)_readSize, _status, ref _eps, ref _rec_status);                    
                    if (errorCode != (int)(ErrorCode.MSP_SUCCESS))
                    {
                        fs.Close();
                        Marshal.FreeHGlobal(_ptr);
                        throw new Exception("QISRAudioWrite err,errCode=" + ((ErrorCode)errorCode).ToString("G"));
                    }                        
                    // Partial text is fetched mid-stream only when the write reports
                    // ISR_REC_STATUS_SUCCESS; each piece goes both to DataArrived and into rs.
                    if (_rec_status == RecogStatus.ISR_REC_STATUS_SUCCESS)
                    {
                        IntPtr res_ptr = ASRDll.QISRGetResult(sess_id, ref _get_rec_status, waitTime, ref errorCode);
                        if (res_ptr != IntPtr.Zero)
                        {
                            string _result = iFlyTTS.Ptr2Str(res_ptr);
                            DataArrived?.Invoke(this, new DataArrivedEventArgs(_result));
                            rs += _result;
                            Console.WriteLine("返回部分结果！:" + _result);
                        }
                    }
                    Thread.Sleep(waitTime / 2);
                }
                fs.Close();
                //写入一位空音频
                _status = AudioStatus.ISR_AUDIO_SAMPLE_LAST;
                errorCode = ASRDll.QISRAudioWrite(sess_id, _ptr, 1, _status, ref _eps, ref _rec_status);
                Marshal.FreeHGlobal(_ptr);
                 if (errorCode != (int)(ErrorCode.MSP_SUCCESS))
                    throw new Exception("QISRAudioWrite write last audio err,errCode=" + ((ErrorCode)errorCode).ToString("G"));

                // _try++ < 30 is checked after each pass, so the loop makes at most 31 passes
                // (values 0 through 29 continue it) unless SPEECH_COMPLETE or an error ends it
                // sooner.
                int _try = 0;
                do
                {
                    IntPtr _back = ASRDll.QISRGetResult(sess_id, ref _get_rec_status, waitTime, ref errorCode);
                    if (_back != IntPtr.Zero)
                    {
                        string _result = iFlyTTS.Ptr2Str(_back);
                        DataArrived?.Invoke(this, new DataArrivedEventArgs(_result));
                        rs += _result;
                        Console.WriteLine("传完音频后返回结果！:" + _result);
                    }
                    if (errorCode != (int)(ErrorCode.MSP_SUCCESS))                    
                        throw new Exception("QISRGetResult err,errCode=" + ((ErrorCode)errorCode).ToString("G"));
                    Thread.Sleep(waitTime / 5);
                }
                while (_get_rec_status != RecogStatus.ISR_REC_STATUS_SPEECH_COMPLETE && _try++ < 30);//尝试30次
                // The collected text is written with Encoding.Default, and FileMode.Create
                // replaces any existing file.
                if (outFile != null)
                {
                    FileStream fs_out = new FileStream(outFile, FileMode.Create);                 
                    fs_out.Write(Encoding.Default.GetBytes(rs), 0, Encoding.Default.GetByteCount(rs));
                    fs_out.Close();
                }
            }
            catch (Exception ex)
            {
                // Every exception thrown above ends here and is only printed, so Audio2Txt does
                // not pass it on to its caller.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // The session is always ended and the engine finalised and initialised again for the
                // next recognition, even after an exception, and ISREnd is raised either way.
                errorCode = ASRDll.QISRSessionEnd(sess_id, string.Empty);               
                errorCode = ASRDll.QISRFini();
                errorCode = ASRDll.QISRInit(acot_param);
                ISREnd?.Invoke(this, new EventArgs());
            }
        }
        #endregion
    }
}
