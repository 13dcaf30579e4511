/*
 * Models one socket message. Encode turns an outgoing packet into a ClientPacket envelope with
 * header no, cmd and ver plus a body. Parse splits incoming text, or zlib-compressed bytes, into a
 * header read as ServerPacket and a raw body string. On success the body string becomes the
 * payload and the notice is kept; on failure the body becomes an Error.
 */
namespace SELSAVIO.Net {
using Ionic.Zlib;
using System;

public sealed class GKPacket {
    public const int CMD_HEART_BEAT = 11003;

    /// <summary>
    /// Packets built by Parse never set ver, so it stays null for them.
    /// </summary>
    internal GKPacket(int id, int cmd, object payload, string ver = "") {
        this.id = id;
        this.cmd = cmd;
        this.ver = ver;
        this.payload = payload;
    }

    internal GKPacket() {
        payload = string.Empty;
    }

    internal GKPacket(string message) {
        Parse(message);
    }

    /// <summary>
    /// The bytes are zlib-decompressed to a string, then parsed like text.
    /// </summary>
    internal GKPacket(byte[] data) {
        Parse(ZlibStream.UncompressString(data));
    }

    public int id { get; private set; }
    public int cmd { get; private set; }
    public string ver { get; private set; }
    public object payload { get; private set; }
    private string Url;

    public ServerPacket.Header header;
    public ServerPacket.Notice notice;
    public ServerPacket.Error error;

    /// <summary>
    /// Copies id, cmd, payload and ver but not header, notice or error; the payload object is
    /// shared, not copied.
    /// </summary>
    internal GKPacket Clone() {
        return new GKPacket(id, cmd, payload, ver);
    }

    public override string ToString() {
        return JsonUtil.ToJson(payload);
    }

    internal string Encode() {
        ClientPacket response = new ClientPacket();
        response.header = new ClientPacket.Header();

        response.header.no = id;
        response.header.cmd = cmd;
        response.header.ver = ver;
        response.body = payload;

        return JsonUtil.ToJson(response);
    }

    internal void Parse(string message) {
        // The body must come after the first ,"b in the message, or Substring throws. Example: for
        // {"header":{...},"body":{...}}, index + 8 skips the eight characters ,"body": and the
        // final -1 drops the outer closing brace.
        int index = message.IndexOf(",\"b");
        string headerStr = message.Substring(0, index) + "}";

        string bodyStr = message.Substring(index + 8, message.Length - index - 8 - 1);

        ServerPacket response = JsonUtil.ToObject<ServerPacket>(headerStr);

        id = response.header.no;
        cmd = response.header.cmd;

        // Heartbeat packets are parsed but not logged.
        if (cmd != CMD_HEART_BEAT)
        {
            GKLog.PrintfNet(message);
        }

        // Only succ equal to 1 counts as success; any other value sends the body to Error.
        if(response.header.succ == 1) {
            payload = bodyStr;
            notice = response.notice;
        }
        else {
            error = JsonUtil.ToObject<ServerPacket.Error>(bodyStr);
            // Example: error_no 3, error_type 1 and message "x" become
            // "error_no:3\nerror_type:1\nerror_msg:x".
            error.error_msg  = "error_no:" + error.error_no + "\nerror_type:" + error.error_type + "\nerror_msg:" + error.error_msg;
        }
    }

    public bool errorResponse {
        get { return error == null ? false : true; }
    }

    public bool noticeResponse {
        get { return notice == null ? false : true; }
    }
}

internal class ClientPacket
{
    public ClientPacket()
    {
    }
    
    public ClientPacket.Header header;
    public object           body;

    public class Header
    {
        public Header()
        {
        }

        public int no;
        public int cmd;
        public string ver;
    }
}

public class ServerPacket
{
    public ServerPacket()
    {
    }

    public class Header
    {
        public Header()
        {
        }

        public int no;
        public int cmd;
        public int succ;
    }

    public class Error
    {
        public Error()
        {
        }

        public int error_no;
        public string error_msg;
        public int error_type;

        /// <summary>
        /// Example: error_no 42 gives "alert.notice.server.42".
        /// </summary>
        public string errStr { get { return "alert.notice.server." + error_no; } }
    }

    public ServerPacket.Header header;
    public object              body;

    public class Notice
    {
        public Notice()
        {
        }

        public string id;
        public int type;
        public System.Collections.Generic.Dictionary<string, System.Object> args;
    }

    public Notice notice;
}
}
