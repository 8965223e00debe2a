/*
 * Records push-to-talk voice clips, uploads them and plays downloaded ones back. A press starts
 * the first microphone at 8000 Hz and silences game audio. A release after at least 2 s copies the
 * clip's samples and hands them to a worker thread, which halves them, LZMA-compresses and
 * base64-encodes them, prefixes duration and channel fields, signs the result with MD5 and fills a
 * form. Update then posts the form, and PostData forwards the returned URL as a talk message.
 * DownloadAudio does the reverse: GetData parses the header, decodes and decompresses off the main
 * thread, and passes the samples to AudioManage.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using UnityEngine.EventSystems;
using System;
using System.Globalization;


public class Button_plus : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Holds whichever instance ran Awake last; GetSingle returns null before any Awake.
    /// </summary>
    static Button_plus single;
    public static Button_plus GetSingle() { return single; }
    private void Awake()
    {
        single = this;
    }
    /// <summary>
    /// SendTread sets canSend and clears Sended once the form is filled; Update posts while canSend
    /// is true and Sended false, then sets Sended, so each filled form is posted once.
    /// </summary>
    bool canSend = false;
    bool Sended = false;
    /// <summary>
    /// Recording stays true from the worker's start until the upload reply; CanRecording stays
    /// false from then until the delay in PostData, so presses in between are refused.
    /// </summary>
    bool Recording=false;
    bool CanRecording = true;
    /// <summary>
    /// Marks that the microphone really started, so a release with no device or a refused press is
    /// ignored.
    /// </summary>
    bool StartRecording = false;
    AudioClip audiClip;
    float[] samples;
    int audioChannelNum;
    int endSendTime;
    float startTime;
    float endTime;
    WWWForm form;
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!CanRecording)
        {
            AudioManage.Getsinle().SetVolume1(1);
            AudioManage.Getsinle().SetVolume2(1);
            UI_Message.GetSingle().Mees("请勿频繁录音", 1.5f);
            return;
        }
        if (Recording) return;
        StartRecording = false;
        string[] devices = Microphone.devices;
        // With no microphone the method returns with StartRecording false, and the release does
        // nothing.
        if (devices.Length == 0) return;
        AudioManage.Getsinle().Mute();
        AudioManage.Getsinle().SetVolume1(0);
        AudioManage.Getsinle().SetVolume2(0);
        startTime = Time.realtimeSinceStartup;
        // Non-looping 30-second clip, which is why endSendTime is capped at 30.
        audiClip = Microphone.Start(Microphone.devices[0], false, 30, 8000);
        StartRecording = true;

        Debug.Log(this.name);
        Debug.Log(eventData.pointerCurrentRaycast.gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {

        if (Recording || !StartRecording) return;
        endTime = Time.realtimeSinceStartup;
        float totalTime = endTime - startTime;
        // A release under 2 s stops the microphone, restores audio and volumes, shows a message
        // and sends nothing.
        if (totalTime < 2)
        {
            Microphone.End(Microphone.devices[0]);
            AudioManage.Getsinle().BackAudio();
            UI_Message.GetSingle().Mees("请至少录音两秒哦", 1.5f);
            AudioManage.Getsinle().SetVolume1(1);
            AudioManage.Getsinle().SetVolume2(1);
            return;
        }
        // Rounds the duration up to whole seconds, at most the clip's 30, so 3.4 s becomes 4 and a
        // 4 s mono clip gives 8000 * 4 * 1 = 32000 samples.
        endSendTime = Math.Min((int)totalTime + 1, 30);
        Microphone.End(Microphone.devices[0]);
        // GetData fills from the clip's start, so the buffer holds the first endSendTime seconds
        // for every channel.
        samples = new float[8000 * endSendTime * audiClip.channels];
        audioChannelNum = audiClip.channels;
        audiClip.GetData(samples, 0);
        AudioManage.Getsinle().BackAudio();
        form = new WWWForm();
        Thread thread = new Thread(SendTread);
        thread.Start();
    }
    public void SendTread()
    {
        Recording = true;
        CanRecording = false;

        // Halves every sample before encoding, e.g. 0.8 becomes 0.4.
        for (int i = 0; i < samples.Length; i++)
        {
            samples[i] = samples[i] * 0.5f;
        }

        byte[] bytesData = Util.FloatToByte(samples);

        //压缩
        byte[] outStream = AudioCompress.LzmaCompress(bytesData);

        //base64 data
        string stateMessage = Convert.ToBase64String(outStream);
        // Each value is written as its digit count followed by its digits: 4 s and 1 channel give
        // "1411", 12 s gives "212". TryReadField reads the same layout back.
        string data_full = (endSendTime > 9 ? "2" + endSendTime.ToString() : "1" + endSendTime.ToString())
                            + (audioChannelNum > 9 ? "2" + audioChannelNum.ToString() : "1" + audioChannelNum.ToString()) + stateMessage;

        string sign = Util.MD5(data_full + "SIGN_SALT_PLACEHOLDER");

        form.AddField("sign", sign);
        form.AddField("data", data_full);
        canSend = true;
        Sended = false;
    }


    /// <summary>
    /// FromBase64String runs outside the try, so malformed base64 throws to the caller; only a
    /// failing encoding lookup or decode falls back to returning the input unchanged.
    /// </summary>
    public string DecodeBase64(string code_type, string code)

    {

        string decode = string.Empty;

        byte[] bytes = Convert.FromBase64String(code);

        try

        {

            decode = System.Text.Encoding.GetEncoding(code_type).GetString(bytes);

        }
        catch

        {

            decode = code;

        }

        return decode;

    }

    /// <summary>
    /// pos is carried through to SetRecordAudio.
    /// </summary>
    public void DownloadAudio(string url, int pos)
    {
        WWW down = new WWW(url);
        Debug.Log(url);
        StartCoroutine(GetData(down, pos));
    }

    IEnumerator PostData(WWW www)
    {
        yield return www;
        string reply = www.text;
        Debug.Log("上传完毕" + reply);
        string prefix = string.Empty, url = string.Empty;
        // Get_AudioUrl fills prefix and url from the reply; only prefix "0" sends the url on as a
        // talk message.
        Common.Get_AudioUrl(reply, ref prefix, ref url);
        Debug.Log(prefix + "," + url);
        if (prefix.Equals("0"))
        {
            ClientSendDataMgr.GetSingle().GetPlayCard().SendTalk(3, 1, url, string.Empty);
        }
        // Recording is cleared at once, but CanRecording only after the delay given to
        // waitTodoFunction.
        Recording = false;
        StartCoroutineOb.GetStartCoroutineOb().waitTodoFunction(2, () =>
        {
            CanRecording = true;
        });
    }

    IEnumerator GetData(WWW www, int pos)
    {
        yield return www;
        string payload = www.text;
        if (payload == null) yield break;
        Debug.Log("下载完毕" + payload.Length + "," + payload.Substring(0, Math.Min(50, payload.Length)));
        int index = 0;
        int time;
        int channels;
        // A bad or non-positive field discards the download. For "1411…", time is 4, channels is 1
        // and index ends at 4.
        if (!TryReadField(payload, ref index, out time) || !TryReadField(payload, ref index, out channels)
            || time <= 0 || channels <= 0)
        {
            yield break;
        }
        string data = payload.Remove(0, index);
        Debug.Log(time + "  " + channels + "  " + index);
        // Invalid base64 or a null decompression result ends the work silently, leaving no audio
        // set.
        Loom.RunAsync(() =>
        {
            byte[] temp;
            try
            {
                temp = System.Convert.FromBase64String(data);
            }
            catch (FormatException)
            {
                return;
            }
            Debug.Log(data.Length + "  " + temp.Length);
            //解压
            byte[] decompressList = AudioCompress.LzmaDecompress(temp);
            if (decompressList == null) return;

            Loom.QueueOnMainThread(() =>
            {
                float[] samples = Util.byteToFloat(decompressList);
                // Computed as long; a 4 s mono clip needs 32000 samples, and a shorter decoded
                // array aborts.
                long sampleCount = 8000L * time * channels;
                if (samples == null || sampleCount > samples.Length) return;
                AudioManage.Getsinle().SetRecordAudio(samples, (int)sampleCount, channels, 8000, true, pos);
            });
        });
    }

    /// <summary>
    /// Reads one digit 1–9 as a length, then parses that many digits with no sign or spaces. For
    /// "212…" at index 0 the length is 2, value 12, and index moves to 3; on failure index is
    /// unchanged.
    /// </summary>
    private static bool TryReadField(string text, ref int index, out int value)
    {
        value = 0;
        if (index >= text.Length || text[index] < '1' || text[index] > '9') return false;
        int len = text[index] - '0';
        if (index + 1 + len > text.Length) return false;
        if (!int.TryParse(text.Substring(index + 1, len), NumberStyles.None, CultureInfo.InvariantCulture, out value)) return false;
        index += 1 + len;
        return true;
    }

    void Update()
    {
        // Runs the post from the main thread once the worker has filled the form.
        if (canSend && !Sended)
        {
            WWW www = new WWW("http://upload.example/pdk/upload.php", form);
            Sended = true;
            StartCoroutine(PostData(www));
        }
    }

}
