/*
 * Keeps a per-player SQLite store of in-game messages and the download progress for each message
 * channel. RequestMessages fetches a channel's messages through NetProxy and stores them with
 * InsertMessages. It saves the highest stored id in PlayerPrefs and then calls CheckNewMessage,
 * which requests again until that saved id reaches the server's max id held in max_id_dic. The
 * read, delete, count and list methods build SQL over the messages table and rebuild rows into
 * content objects through GenerateData. The instance getter must run first, because it sets
 * dbPath, which the DB property uses.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;
using GKServer;
using Mono.Data.Sqlite;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.IO;
using SELSAVIO.Net;

public class MessageProxy : Proxy
{
	/// <summary>
	/// The values match the numeric channel keys the server sends, which CheckNewMessage casts
	/// straight to this enum. max_id_player has no explicit value, so it takes 2, one more than
	/// max_id_report.
	/// </summary>
	public enum MAX_ID : long {
		max_id_sys = 0,
		max_id_report = 1,
		max_id_player,
		max_id_alliance = 8,
		max_id_group = 9,
		max_id_alliancetoall = 7,
		max_id_none = -1
	}

	/// <summary>
	/// Holds the highest message id the server reports for each channel. It is static, so it
	/// outlives a removed proxy instance. Every channel starts at 1, so HasNewMessage is true
	/// against an empty saved id of 0, and the first check of each channel always fetches once.
	/// </summary>
	private static Dictionary<MAX_ID, long> max_id_dic = new Dictionary<MAX_ID, long>{
		{MAX_ID.max_id_sys, 1},
		{MAX_ID.max_id_report, 1},
		{MAX_ID.max_id_player, 1},
		{MAX_ID.max_id_alliance, 1},
		{MAX_ID.max_id_group, 1},
		{MAX_ID.max_id_alliancetoall, 1},
	};

    /// <summary>
    /// UI names queued here are turned into rally notifications by NotifyRallyInfo.
    /// </summary>
    public List<string> uiNotifies = new List<string>();
	/// <summary>
	/// Set by the first NotifyRallyInfo call. After that, later calls skip the flush, and names
	/// added to uiNotifies stay queued.
	/// </summary>
	private bool isSendUiNotifies = false;

	public const string NAME = "MessageProxy";
	private static MessageProxy instance;

	/// <summary>
	/// The first access fetches the proxy registered with the facade and prepares its database. It
	/// assumes the proxy is already registered, since a null result would fail on the calls that
	/// follow. If the first-time tutorial flag is not complete, the stored messages and saved
	/// download ids are wiped before setup.
	/// </summary>
	public static MessageProxy Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Facade.Instance.RetrieveProxy(NAME) as MessageProxy;
                //if player fte not finished delete the message data
                if (PlayerProxy.Instance.FTEComplete) {
                } else {
                    instance.CleanMessageDB();
                }
                // The order matters: CreateDirectory builds dbPath from the directory that
                // SetDbDirPath sets, and CreateDataTables reaches the database through DB, which
                // opens dbPath.
                instance.SetDbDirPath();
                instance.CreateDirectory();
                instance.CreateDataTables();
			}
            
			return instance;
		}
	}
	
	public override void OnRegister ()
	{
	}

    /// <summary>
    /// Clearing the cached instance makes the next Instance access repeat the cleanup check and
    /// database setup.
    /// </summary>
    public override void OnRemove ()
	{
		instance = null;
	}
	/// <summary>
	/// Together with callTimes, this counts calls to RequestMessages inside a five-second window.
	/// </summary>
	int lastCallTimestamp = 0;
	int callTimes = 0;
	int lastRequestTimestamp = 0;

	/// <summary>
	/// These hold the channel and starting id of the request in flight. RequestMessages skips an
	/// identical repeat while they are set.
	/// </summary>
	long lastmaxRequestId = -1;
	MAX_ID lastRequestChannel = MAX_ID.max_id_none;

	/// <summary>
	/// This is the page size for every paged query. A page n reads rows (n-1)*10 through n*10-1.
	/// </summary>
	int numPerPage = 10;

	private DbAccess db;

	/// <summary>
	/// Stays empty until CreateDirectory or CleanMessageDB fills it. DB opens whatever path this
	/// holds.
	/// </summary>
	string dbPath = string.Empty;
    string dbDirPath = string.Empty;
	string messageTableName = "messages";
	string summaryTableName = "summary";
	/// <summary>
	/// The version prefix is part of the file name, so a different prefix makes CreateDirectory
	/// point at a new, separate database file.
	/// </summary>
	string dbVersion = "ver02_";
    string dbName = "message.sqdb";
    
  
	public MessageProxy () : base (NAME, null)
	{

	}

    /// <summary>
    /// Deletes the database file for the current kingdom and player, and clears that player's saved
    /// download ids, so every channel downloads from the start again. It runs from the instance
    /// getter before dbPath is set, which is why it builds the path itself.
    /// </summary>
    public void CleanMessageDB()
    {
        string tempDbDirPath = Application.persistentDataPath + "/kingdom_" + GKGameVO.write_kid + "/player_" + PlayerProxy.Instance.playerId + "/";
        DirectoryInfo dbDirInfoTemp = new DirectoryInfo(tempDbDirPath);
        if(dbDirInfoTemp.Exists)
        {
            // An already-set dbPath is kept. So after ChangeDB has run, the file deleted is the
            // current one, not one rebuilt from the temporary directory.
            if(string.IsNullOrEmpty(dbPath))
            {
                dbPath = tempDbDirPath + dbVersion + dbName;
            }
            File.Delete(dbPath);
        }

        // This runs even when the directory is missing, so the saved ids are cleared in both
        // cases.
        ResetRequestMaxId();
    }

    /// <summary>
    /// Removes the PlayerPrefs download id of each of the six channels in max_id_dic for the
    /// current player and kingdom. The in-memory max ids in the dictionary are left as they are.
    /// </summary>
    private void ResetRequestMaxId()
    {

        foreach (KeyValuePair<MAX_ID, long> pair in max_id_dic)
        {
            // For example, channel max_id_sys, player 42 and kingdom 7 give the key
            // "max_id_sys_42_7".
            string dictKey = MessageIdNameInPlayerPrefs(pair.Key.ToString());

            if (PlayerPrefs.HasKey(dictKey))
            {
                PlayerPrefs.DeleteKey(dictKey);
            }
        }

    }

    /// <summary>
    /// Points the proxy at the database of the current kingdom and player. The "message_delete"
    /// notification makes listeners reload their lists from the new file.
    /// </summary>
    public void ChangeDB() {
        SetDbDirPath();
        CreateDirectory();
        CreateDataTables();
        SendNotification(new DefaultNotication("message_delete"));    
    }

    /// <summary>
    /// Marks a summary as read, locally and on the server. Read rows get status 2, which takes them
    /// out of every status=0 unread count below. The two flags let the list overload batch the
    /// connection close and the notification.
    /// </summary>
    public void ReadMessages(MessageSummaryVO message, bool isCloseSql = true, bool isSendNotification = true)
    {


        int category = message.category;
        long type = message.type;

        string updateSql = string.Empty;
        List<long> ids = new List<long>();
        List<long> types = new List<long>();

        bool hasUpdated = false;
        // A grouped summary stands for every row of its category and type, so all of them are
        // updated together. The update happens only when some are unread.
        if(message.IsGrouped()) {
            if(message.unReadCount > 0) {
                hasUpdated = true;
                types.Add(type);
                updateSql = "UPDATE " + messageTableName + " SET status = " + 2 + " WHERE category=" + category + " AND type = " + type;
                DB.ExecuteNonQuery(updateSql);
                message.readAll();
            }
        }
        else
        {
            // A single summary updates only its first content row, and only if it is still new.
            if(message.isNew) {
                hasUpdated = true;
                long id = message.contentList[0].id;
                ids.Add(id);
                updateSql = "UPDATE " + messageTableName + " SET status = " + 2 + " WHERE id=" + id;
                DB.ExecuteNonQuery(updateSql);
                message.readAll();
            }
        }

        // Nothing is sent to the server when no row changed. For a grouped summary the server gets
        // the type, and for a single one the id. The other list stays empty.
        if(hasUpdated) {
            if(isCloseSql) {
                DB.CloseSqlConnection();
            }
            // The final argument 2 is the status written into the local rows above.
            NetProxy.Instance.ReadMessage(ids, types, category, 2);
            if(isSendNotification) {
                SendNotification(new DefaultNotication("message_read"));
            }
        }


    }

    /// <summary>
    /// Marks each summary without closing the connection or notifying. It then closes the
    /// connection once and sends a single "message_read" for the whole batch.
    /// </summary>
    public void ReadMessages(List<MessageSummaryVO> messageList)
    {

        foreach(MessageSummaryVO message in messageList) {

            ReadMessages(message, false, false);

        }

        DB.CloseSqlConnection();

        SendNotification(new DefaultNotication("message_read"));
    }

    /// <summary>
    /// Deletes a grouped summary's category and type rows, or a single summary's first row. Unlike
    /// ReadMessages, it deletes and informs the server unconditionally.
    /// </summary>
    public void DeleteMessages(MessageSummaryVO message, bool isCloseSql = true, bool isSendNotification = true)
    {
        int category = message.category;
        long type = message.type;

        string deleteSql = string.Empty;
        List<long> ids = new List<long>();
        List<long> types = new List<long>();

        if(message.IsGrouped()) {
            types.Add(type);
            deleteSql = "DELETE FROM " + messageTableName + " WHERE category=" + category + " AND type = " + type;
            DB.ExecuteNonQuery(deleteSql);
        }
        else
        {
            long id = message.contentList[0].id;
            ids.Add(id);
            deleteSql = "DELETE FROM " + messageTableName + " WHERE id=" + id;
            DB.ExecuteNonQuery(deleteSql);
        }

        if(isCloseSql) {
            DB.CloseSqlConnection();
        }
        
        // Deletion is reported through the same server call as reading, with status -1.
        NetProxy.Instance.ReadMessage(ids, types, category, -1);
        

        if(isSendNotification) {
            SendNotification(new DefaultNotication("message_delete"));
        }
    }

    /// <summary>
    /// Deletes each summary with the connection close and notification deferred. It then closes
    /// once and sends one "message_delete".
    /// </summary>
    public void DeleteMessages(List<MessageSummaryVO> messageList)
    {
        foreach(MessageSummaryVO message in messageList) {

            DeleteMessages(message, false, false);

        }

        DB.CloseSqlConnection();

        SendNotification(new DefaultNotication("message_delete"));
    }

    /// <summary>
    /// Always reports false, so no storage limit is applied.
    /// </summary>
    public bool IsMessageFull()
    {
            return false;
    }

    /// <summary>
    /// Stores the server's max id for one channel and starts a fetch. A max id of 0 or less is
    /// stored as 1, so HasNewMessage compares against at least 1.
    /// </summary>
    public void CheckNewMessage(MAX_ID channel, long maxid, bool auto = true)
    {
        max_id_dic[channel] = maxid <= 0 ? 1 : maxid;
        // For the player channel, auto is forced to false. RequestMessages only passes this flag
        // on to the next CheckNewMessage, so the player channel keeps false through the whole
        // fetch loop.
        if(channel == MAX_ID.max_id_player) auto = false;
        RequestMessages(channel, auto);
    }

	/// <summary>
	/// Takes the max id of each channel, keyed by the channel's numeric value as a string, and then
	/// asks every known channel whether it has anything to fetch. Keys that do not parse as
	/// integers make int.Parse throw.
	/// </summary>
	public void CheckNewMessage (Dictionary<string, long> channel_max, bool auto = true)
	{
        //max id in the request
		foreach (KeyValuePair<string, long> valuePair in channel_max) {
            // For example, key "8" becomes max_id_alliance. A number with no entry in max_id_dic,
            // such as "5", fails the check below and is ignored.
            MAX_ID maxChannel = (MAX_ID)int.Parse(valuePair.Key);
            if (max_id_dic.ContainsKey(maxChannel))
            {
                //if the dict's max_id equals 0(new player, no msg in da db) then request newmsg from id = 1
                max_id_dic[maxChannel] = valuePair.Value <= 0 ? 1 : valuePair.Value;
            }
		}

        // This requests all six channels, including those the input did not mention. A channel
        // whose saved id already reaches its max id makes no request.
        foreach(KeyValuePair<MAX_ID, long> pair in max_id_dic) {
            RequestMessages(pair.Key, auto);
        }

	}

    public void ReloadMessage() {
        NetProxy.Instance.InitMessageMaxId();
    }

    /// <summary>
    /// Clears the in-flight marker, so the next RequestMessages for the same channel and id is not
    /// skipped.
    /// </summary>
    public void ResetRequestParm()
    {
        lastRequestChannel = MAX_ID.max_id_none;
        lastmaxRequestId = -1;
    }

    /// <summary>
    /// Fetches one page of a channel's messages after its saved download id. The callback stores
    /// the page and then loops through CheckNewMessage until the saved id catches up. For example,
    /// server max 25 and saved 0 fetch from 0. A page with ids 1–10 saves 10. Since 25 &gt; 10, the
    /// next fetch starts at 10, and so on until the saved id is 25.
    /// </summary>
    public void RequestMessages (MAX_ID channel, bool auto = true)
	{
		// More than five seconds since the window start opens a new window with a count of 1.
		// Otherwise the count goes up.
		if (ExtraMethods.ToUnixTime (DateTime.Now) - lastCallTimestamp > 5) {
			lastCallTimestamp = ExtraMethods.ToUnixTime (DateTime.Now);
			callTimes = 1;
		} else {
			callTimes += 1;
		}

		// The saved id sent to the server is the last id stored, or 0 when the channel has never
		// downloaded.
		if (HasNewMessage (channel)) {

            string maxId = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
            if(string.IsNullOrEmpty(maxId)) maxId = "0";
            long requestMaxId = Convert.ToInt64(maxId);
            // Skips a repeat of the request still in flight. The error callback leaves these
            // markers set, so after a failed request the same channel and id stay skipped until
            // ResetRequestParm or a request with a different id.
            if(channel == lastRequestChannel && requestMaxId == lastmaxRequestId) return;
            lastRequestChannel = channel;
            lastmaxRequestId = requestMaxId;
			// The channel is sent as its enum value, such as 8 for max_id_alliance.
			NetProxy.Instance.OnRequestMessage ((int)channel, requestMaxId, (message) => {

				lastRequestTimestamp = ExtraMethods.ToUnixTime (DateTime.Now);
				// An empty answer saves the server's max_id when it is above the saved id.
				// Without this, HasNewMessage would stay true and the loop below would keep
				// asking.
				if (message.list.Count > 0) {
					InsertMessages (channel, message.list);
					SendNotification (new DefaultNotication ("message_dowload"));
				}else{
                    maxId = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
                    if(string.IsNullOrEmpty(maxId)) maxId = "0";
                    if(message.max_id > Convert.ToInt64(maxId)) {
                        PlayerPrefs.SetString(MessageIdNameInPlayerPrefs(channel.ToString()), message.max_id.ToString());
                    }
                }

                // Cleared before the follow-up request, so CheckNewMessage can start the next page
                // from the new saved id.
                lastRequestChannel = MAX_ID.max_id_none;
                lastmaxRequestId = -1;


                //handle multi request while not push large data from db
                //if unread message count exceed the max instruct limit,we need request again.
                CheckNewMessage(channel, message.max_id, auto);
			}, (error) => {
			});
		}
	}

	/// <summary>
	/// True when the server's max id for the channel is above the id saved as downloaded. A channel
	/// missing from the dictionary is treated as max id 1.
	/// </summary>
	public bool HasNewMessage (MAX_ID channel)
	{
        long cache_maxid = max_id_dic.ContainsKey(channel) ? max_id_dic[channel] : 1;
        string downloaded_maxid = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
        if(string.IsNullOrEmpty(downloaded_maxid)) downloaded_maxid = "0";
		// For example, max 1 against an empty saved id (read as 0) gives true, and max 25 against
		// saved 25 gives false.
		return cache_maxid > Convert.ToInt64(downloaded_maxid);
	}

    /// <summary>
    /// For example, max 25 and saved 10 give 15. The result can be negative if the saved id is
    /// ahead of the max id.
    /// </summary>
    public long UndownloadMessageCount(MAX_ID channel) {
        long cache_maxid = max_id_dic.ContainsKey(channel) ? max_id_dic[channel] : 1;
        string downloaded_maxid = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
        if(string.IsNullOrEmpty(downloaded_maxid)) downloaded_maxid = "0";
        return cache_maxid - Convert.ToInt64(downloaded_maxid);

    }

    /// <summary>
    /// Download ids are kept per player and per kingdom, so switching either one starts its own
    /// progress.
    /// </summary>
    public string MessageIdNameInPlayerPrefs(string key){ 
        return key + "_" + PlayerProxy.Instance.playerId + "_" + GKGameVO.write_kid; 
    }

	/// <summary>
	/// Stores downloaded messages and advances the channel's saved download id to the highest id
	/// now stored.
	/// </summary>
	public void InsertMessages (MAX_ID channel, List<ApiMessageVO> messages)
	{
		if (messages.Count > 0) {
			long maxid = 0;
			foreach (var message in messages) {
                // The 18 column names and values must stay in the same order and count as the
                // schema in CreateMessageTable.
                string[] keys = new string[18];
                string[] values = new string[18];

                keys[0] = "id";
                values[0] = message.id + "";
                keys[1] = "kid";
                values[1] = GKGameVO.write_kid + "";
                keys[2] = "category";
                values[2] = message.channel + "";
                keys[3] = "type";
                values[3] = message.type + "";
                keys[4] = "title";
                values[4] = message.title;
                keys[5] = "content";
                // Content arrives Base64-encoded and is stored decoded, so GenerateData(reader)
                // reads it back as plain text.
                values[5] = Utils.Base64ToString(message.content);
                keys[6] = "reward";
                // The reward is stored as JSON only when reward_list is a string-keyed dictionary.
                // A null or any other shape stores an empty string.
                if(message.reward_list == null)
                {
                    values[6] = string.Empty;
                }else
                {
                    Dictionary<string, object> dict = message.reward_list as Dictionary<string, object>;
                    if(dict != null)
                    {
                        values[6] = JsonUtil.ToJson(message.reward_list);
                    }else
                    {
                        values[6] = string.Empty;
                    }
                }
                keys[7] = "rewardid";
                // The reward id is always stored as 0 for downloaded messages.
                values[7] = "0";
                keys[8] = "to_id";
                values[8] = message.to_id + "";
                keys[9] = "to_name";
                values[9] = message.to_name;
                keys[10] = "to_icon";
                values[10] = message.to_icon + "";
                keys[11] = "from_id";
                values[11] = message.from_id + "";
                keys[12] = "from_name";
                values[12] = message.from_name;
                keys[13] = "from_icon";
                values[13] = message.from_icon + "";
                keys[14] = "created_at";
                values[14] = message.send_time + "";
                keys[15] = "life_time";
                values[15] = message.life_time + "";
                keys[16] = "reward_time";
                values[16] = message.reward_time + "";
                keys[17] = "status";
                values[17] = message.status + "";

                // A message already present clashes with the unique (id, category) index, but it
                // is stored, so it still moves progress.
                DB.InsertIntoSpecific(messageTableName, keys, values);
                if(message.id > maxid)
                    maxid = message.id;

				// The connection is closed after each message, so the next insert works through DB
				// again.
				DB.CloseSqlConnection ();
			}

            string downloaded_maxid = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
            if(string.IsNullOrEmpty(downloaded_maxid)) downloaded_maxid = "0";
            // The saved id only moves forward.
            if(maxid > Convert.ToInt64(downloaded_maxid)) {
                PlayerPrefs.SetString(MessageIdNameInPlayerPrefs(channel.ToString()), maxid + "");
            }
        }
	}
	/// <summary>
	/// Turns each result row into a content object, reading columns by name. Column order does not
	/// matter, and extra columns such as max(created_at) are ignored.
	/// </summary>
	private List<MessageContentVO> GenerateData (SqliteDataReader reader)
	{
		List<MessageContentVO> messages = new List<MessageContentVO> ();
		while (reader.Read()) {
			long type = Convert.ToInt64 (reader.GetValue (reader.GetOrdinal ("type")));
            int category = Convert.ToInt32(reader.GetValue(reader.GetOrdinal("category")));
            MessageContentVO value = null;
            // Private messages always use the PRIVATE content class, whatever their stored type.
            // Other categories pick the class from the type.
            if (category == MessageCategory.PRIVATE)
            {
                value = MessageContentFactory.Create(MessageContentType.PRIVATE);
            }
            else
            {
                value = MessageContentFactory.Create(type);
            }

            // Convert handles SQLite returning integers as Int64. Columns read with
            // Convert.ToInt32 throw OverflowException on values outside the int range.
            value.id = Convert.ToInt64(reader.GetValue(reader.GetOrdinal("id")));
            value.kid = Convert.ToInt32(reader.GetValue(reader.GetOrdinal("kid")));
            value.category = Convert.ToInt32(category);
			value.type = type;
			value.title = reader.GetValue (reader.GetOrdinal ("title")).ToString () ;
			value.content = reader.GetValue (reader.GetOrdinal ("content")).ToString ();
			value.reward= reader.GetValue (reader.GetOrdinal ("reward")).ToString ();
			value.rewardid = Convert.ToInt32 (reader.GetValue (reader.GetOrdinal ("rewardid")));
			value.to_id = Convert.ToInt32 (reader.GetValue (reader.GetOrdinal ("to_id")));
			value.to_name = reader.GetValue (reader.GetOrdinal ("to_name")).ToString ();
			value.to_icon = reader.GetValue (reader.GetOrdinal ("to_icon")).ToString ();
			value.from_id = Convert.ToInt32 (reader.GetValue (reader.GetOrdinal ("from_id")));
			value.from_name = reader.GetValue (reader.GetOrdinal ("from_name")).ToString ();
			value.from_icon = reader.GetValue (reader.GetOrdinal ("from_icon")).ToString ();
			value.created_at = Convert.ToInt32 (reader.GetValue (reader.GetOrdinal ("created_at")));
			value.life_time = Convert.ToInt32 (reader.GetValue (reader.GetOrdinal ("life_time")));
			value.reward_time = Convert.ToInt32 (reader.GetValue (reader.GetOrdinal ("reward_time")));
			value.status = Convert.ToInt32 (reader.GetValue (reader.GetOrdinal ("status")));
			messages.Add (value);

		}
		return messages;
	}

    /// <summary>
    /// Builds the same content object that a stored copy of the message would give back, without
    /// touching the database. The reward and content handling mirror InsertMessages, so changes to
    /// one need to be made in the other too.
    /// </summary>
    public MessageContentVO GenerateData(ApiMessageVO message)
    {
        int category = message.channel;
        MessageContentVO value = null;
        if (category == MessageCategory.PRIVATE)
        {
            value = MessageContentFactory.Create(MessageContentType.PRIVATE);
        }
        else
        {
            value = MessageContentFactory.Create(message.type);
        }

        value.id = message.id;
        value.kid = GKGameVO.write_kid;
        value.category = category;
        value.type = message.type;
        value.title = message.title;
        value.content = Utils.Base64ToString(message.content);
        if (message.reward_list == null)
        {
            value.reward = string.Empty;
        }
        else
        {
            Dictionary<string, object> dict = message.reward_list as Dictionary<string, object>;
            if (dict != null)
            {
                value.reward = JsonUtil.ToJson(message.reward_list);
            }
            else
            {
                value.reward = string.Empty;
            }
        }
        value.rewardid = 0;
        value.to_id = message.to_id;
        value.to_name = message.to_name;
        value.to_icon = message.to_icon + "";
        value.from_id = message.from_id;
        value.from_name = message.from_name;
        value.from_icon = message.from_icon + "";
        value.created_at = message.send_time;
        value.life_time = message.life_time;
        value.reward_time = message.reward_time;
        value.status = message.status;
        return value;
    }

    /// <summary>
    /// Sets one row's status and closes the connection. Status 0 makes it count as unread again in
    /// the count queries.
    /// </summary>
    public void UpdateMessageStatus(long id, int status) 
    {
        string sql = "UPDATE " + messageTableName + " SET status = " + status + " WHERE id=" + id;
        DB.ExecuteNonQuery(sql);
        DB.CloseSqlConnection();
    }

    /// <summary>
    /// The value passed as status is written to the reward_time column of that row.
    /// </summary>
    public void UpdateMessageRewardStatus(long id, int status)
    {
        string sql = "UPDATE " + messageTableName + " SET reward_time = " + status + " WHERE id=" + id;
        DB.ExecuteNonQuery(sql);
        DB.CloseSqlConnection();
    }

	/// <summary>
	/// Each access asks DbAccess for the instance for the current dbPath, so a path changed by
	/// ChangeDB takes effect on the next access.
	/// </summary>
	public DbAccess DB {
		get {
			this.db = DbAccess.GetInstance (dbPath, "message");
			return db;
		}
	}

    /// <summary>
    /// The path depends on the current kingdom id and player id, and matches the directory
    /// CleanMessageDB deletes from.
    /// </summary>
    private void SetDbDirPath()
    {
        dbDirPath = Application.persistentDataPath + "/kingdom_" + GKGameVO.write_kid + "/player_" + PlayerProxy.Instance.playerId + "/";
    }

    /// <summary>
    /// For example, kingdom 7 and player 42 give ".../kingdom_7/player_42/ver02_message.sqdb".
    /// </summary>
    private void CreateDirectory()
    {
        dbPath = dbDirPath + dbVersion + dbName;
        if (!Directory.Exists(dbDirPath))
        {
            Directory.CreateDirectory(dbDirPath);
        }
    }

	/// <summary>
	/// Any exception from setting up either table is caught here.
	/// </summary>
	private void CreateDataTables ()
	{
        
        try
        {
            CreateMessageTable ();
            CreateSummaryTable ();
        }
        catch(Exception) {

        }
	}
		
	/// <summary>
	/// Creates the messages table with 18 columns and its two indexes. If CreateTable throws, the
	/// catch skips the indexes and the connection close.
	/// </summary>
	private void CreateMessageTable() {

		string[] keys = new string[18] {
			"id",
			"kid",
			"category",
			"type",
			"title",
			"content",
			"reward",
			"rewardid",
			"to_id",
			"to_name",
			"to_icon",
			"from_id",
			"from_name",
			"from_icon",
			"created_at",
			"life_time",
			"reward_time",
			"status"
		};

		// Each type lines up by position with the column name at the same index in keys.
		string[] values = new string[18] {
			"integer",
			"integer",
			"integer",
			"integer",
			"text",
			"text",
			"text",
			"integer",
			"integer",
			"text",
			"text",
			"integer",
			"text",
			"text",
			"integer", 
			"integer",
			"integer",
			"integer"
		};

        try
        {
            DB.CreateTable(messageTableName, keys, values);
            // The unique (id, category) index keeps a message id from being stored twice within a
            // category. The created_at index serves the newest-first ordering used by the list
            // queries.
            string[] cmds = new string[] {
                "CREATE UNIQUE INDEX index_on_" + messageTableName+"_id_and_message_category ON " + messageTableName + " (id,category) ",
                "CREATE INDEX index_on_" + messageTableName + "_created_at ON " + messageTableName + " (created_at)"
            };

            for (int i = 0; i < cmds.Length; i++)
            {
                DB.ExecuteNonQuery(cmds[i]);
            }
            DB.CloseSqlConnection();
        } catch(Exception) {

        }

    }

	/// <summary>
	/// Creates the summary table and seeds one row with id 1 and every counter at 0. Any exception
	/// skips the remaining steps.
	/// </summary>
	private void CreateSummaryTable ()
	{
		string[] keys = new string[4] {
			"id",
			"new",
			"unread",
			"has_new"

		};

		string[] values = new string[4] {
			"integer",
			"integer",
			"integer",
			"integer"

		};


        try
        {
            DB.CreateTable(summaryTableName, keys, values);
            // The unique index on id allows only one row with id 1.
            string[] cmds = new string[] {
                "CREATE UNIQUE INDEX index_on_" + summaryTableName+"_id ON " + summaryTableName + " (id) ",
            };

            for (int i = 0; i < cmds.Length; i++)
            {
                DB.ExecuteNonQuery(cmds[i]);
            }

            // These are the starting values of the single summary row.
            string[] keys2 = new string[] {
                "id",
                "new",
                "unread",
                "has_new"
            };

            string[] values2 = new string[] {
                "1",
                "0",
                "0",
                "0"
            };

            DB.InsertIntoSpecific(summaryTableName, keys2, values2);


            DB.CloseSqlConnection();
        } catch(System.Exception) {

        }

    }

	/// <summary>
	/// Returns one page of a category and type, newest first. Rows with the same created_at are
	/// ordered by id, highest first.
	/// </summary>
	public List<MessageContentVO> GetMessageListByType (int category, long type, int page = 1)
	{
        string query = "SELECT * FROM messages WHERE category=" + category + " AND type=" + type + " ORDER BY created_at DESC, id DESC";
        return GetMessageListByQuery (query, page);
	}

    /// <summary>
    /// An empty or null text is rejected and reported with "CANCEL_SEND_MESSAGE", so the sending UI
    /// can reset.
    /// </summary>
    private bool verify(string message)
    {
        bool state = true;
        if (string.IsNullOrEmpty(message))
        {
            state = false;
            SendNotification(new DefaultNotication("CANCEL_SEND_MESSAGE"));
        }
        return state;
    }

	/// <summary>
	/// Sends a private message unless the player is silenced or the text is empty. Both refusals
	/// post "CANCEL_SEND_MESSAGE". A given button is wrapped as the request's indicator trigger.
	/// </summary>
	public void SendMessage (int playerId, string message, bool hasToaster,GameObject btnSend=null)
	{
        if (PlayerProxy.Instance.CheckIsSilence() == false)
        {
        if (verify(message))
        {
            // Clearing the in-flight marker keeps the follow-up fetch for the sent message from
            // being skipped as a repeat.
            ResetRequestParm();
			NetProxy.Instance.OnSendMessage (playerId, message, hasToaster, btnSend == null ? null : new NetIndicatorVO { trigger = btnSend });
        }
        }
        else {
            SendNotification(new DefaultNotication("CANCEL_SEND_MESSAGE"));
        }

	}

    /// <summary>
    /// Turns each queued UI name into a notification and empties the queue. This happens only on
    /// the first call.
    /// </summary>
    public void NotifyRallyInfo() {
        if(!isSendUiNotifies) {
            foreach(string uiName in uiNotifies) {
                SendRallyNotification(uiName);
            }
            uiNotifies.Clear();
            isSendUiNotifies = true;
        }
    }

    /// <summary>
    /// Builds the notification name by adding "Notification" to the base name.
    /// </summary>
    public void SendRallyNotification(string rally) {
        if(rally.StartsWith("rally")) {
            // For example, "rallyAttack,12,34" becomes "rallyAttackNotification" with parts
            // ["rallyAttack","12","34"] and the full string. "rallyAttack" alone sends no parts.
            if(rally.IndexOf(',') < 0) {
                SendNotification(new RallyStatusNotication(rally + "Notification", null, null));
            } else {
                string[] vs = rally.Split(',');
                SendNotification(new RallyStatusNotication(vs[0] + "Notification", vs, rally));
            }
        }
        else
        {
            // Names that do not start with "rally" use the two-argument notification with the name
            // as its data.
            SendNotification(new RallyStatusNotication(rally + "Notification", rally));
        }

    }

    //Mailbox info
    public MessageSummaryVO GetSummaryByCategoryAndType(int category, long type)
    {
        string query = "SELECT * FROM messages WHERE category=" + category + " AND type=" + type + " ORDER BY created_at DESC,id DESC";
        List<MessageContentVO> list = GetMessageListByQuery(query, 1);
        MessageSummaryVO message = new MessageSummaryVO();
        message.SetContent(list);

        // Only report summaries of these types get a fixed header background. All others keep the
        // default.
        if(message.category == MessageCategory.REPORTS){
          if(message.type == MessageContentType.GATHERING || message.type == MessageContentType.MERCHANT_STATION_INCOME){
                message.headbg = "msg_2";
          }

          if(message.type == MessageContentType.VIEWTOWER_ATTACKED || message.type == MessageContentType.VIEWTOWER_DESTROYED){
                message.headbg="msg_13";
          }
        }

        return message;
    }

    /// <summary>
    /// Counts unread messages (status 0) across every category, leaving out messages the player
    /// sent.
    /// </summary>
    public int GetAllUnReadMessageCount()
    {
        SqliteDataReader reader;
        string query = "SELECT COUNT(1) as cnt FROM messages WHERE status = 0 and from_id!="+PlayerProxy.Instance.playerId;
        reader = DB.ExecuteQuery(query);
        reader.Read();
        int cntIdx = reader.GetOrdinal("cnt");
        int totalcount = reader.GetInt32(cntIdx);
        reader.Close();

        DB.CloseSqlConnection();
        return totalcount;
    }

    /// <summary>
    /// Sorts summaries by the created_at of their first content, newest first, and by id, highest
    /// first, on a tie. For example, (t=5,id=3) comes before (t=5,id=2), which comes before
    /// (t=4,id=9).
    /// </summary>
    private void OrderList(List<MessageSummaryVO> list) {
        list.Sort(delegate (MessageSummaryVO msgA, MessageSummaryVO msgB) {
            int sortResult = 0;
            MessageContentVO contentA = msgA.contentList[0];
            MessageContentVO contentB = msgB.contentList[0];
            if (contentA.created_at > contentB.created_at)
            {
                sortResult = -1;
            }
            if (contentA.created_at == contentB.created_at)
            {
                if (contentA.id > contentB.id)
                {
                    sortResult = -1;
                }
                if (contentA.id == contentB.id)
                {
                    sortResult = 0;
                }
                if (contentA.id < contentB.id)
                {
                    sortResult = 1;
                }
            }

            if (contentA.created_at < contentB.created_at)
            {
                sortResult = 1;
            }
            return sortResult;
        });
    }

    /// <summary>
    /// Adds the summaries for one page of a tab to totalMessages and returns that same list. The
    /// caller passes in the summaries of earlier pages, and the REPORTS tab edits them in place as
    /// well as adding to them.
    /// </summary>
    public List<MessageSummaryVO> GetSummaryListByViewTab(MessageViewTab tab, int total, int page, List<MessageSummaryVO> totalMessages)
    {
        List<MessageContentVO> result = new List<MessageContentVO>();
        int[] categorys = GetCategorysByViewTab(tab);
        long[] types = GetTypesByViewTab(tab);
        string query = string.Empty;
        // For example, total 35 on page 2 gives 20, which is the number of rows loaded so far.
        // Only REPORTS uses this value.
        int upperCount = Mathf.Min(total,page * numPerPage);

        switch (tab)
        {
            //news tab
            case MessageViewTab.NEWS:
                // Each news row becomes its own summary, added after the earlier pages.
                query = "SELECT * FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ") ORDER BY created_at DESC, id DESC";
                result = GetMessageListByQuery(query, page);
                foreach (MessageContentVO content in result)
                {
                    MessageSummaryVO message = new MessageSummaryVO();
                    message.SetContent(new List<MessageContentVO>() { content });
                    totalMessages.Add(message);
                }
                break;
            //report tab
            case MessageViewTab.REPORTS:
                // Types 1, 16 and 17 are shown as one grouped line per type. Types 3–25 are shown
                // as single lines.
                types = GetTypesByViewTab(tab, false, true);
                // SQLite fills the other columns of a GROUP BY with max() from the row that has
                // the max, so this gives the newest message of each grouped type.
                query = "SELECT *,max (created_at) FROM messages WHERE category IN (" + MessageCategorysToStrings(categorys) + ") AND type IN (" + MessageTypesToStrings(types) + ") GROUP BY type";
                List<MessageContentVO> latestSummaryContents =  GetLatestMessageByQuery(query);
                // types now holds the single-line types, and the count query below also uses it.
                types = GetTypesByViewTab(tab, false, false);
                query = "SELECT * FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ") AND type in (" + MessageTypesToStrings(types) + ") ORDER BY created_at DESC, id DESC";
                result = GetMessageListByQuery(query, page);

                foreach (var content in latestSummaryContents)
                {
                    // Counts the single-line reports newer than the grouped line, which tells
                    // where the grouped line falls in the combined newest-first list.
                    query = "SELECT COUNT(1) as cnt FROM messages WHERE created_at > "+ content.created_at + " AND category in (" + MessageCategorysToStrings(categorys) + ") AND type in (" + MessageTypesToStrings(types) + ")";
                    int count = GetMessageCountByQuery(query);
                    int index = totalMessages.FindIndex(summary => summary.type == content.type);
                    // The grouped line belongs in the loaded pages when at most upperCount single
                    // reports are newer. For example, on page 1 with upperCount 10, 4 newer
                    // reports place it; with 15 newer, it is removed if present. An existing line
                    // is replaced only when its newest message changed.
                    if ( count <= upperCount)
                    {

                        if (index < 0)//pull-down-refresh
                        {
                            result.Add(content);
                        }
                        else if(totalMessages[index].contentList[0].id != content.id)
                        {
                            //pull-up-refresh
                            totalMessages[index].contentList[0] = content;
                        }
                    }
                    else
                    {
                        if (index >= 0)//remove
                        {
                            totalMessages.RemoveAt(index);
                        }
                    }
                }
                // Picks a header background by content class. The checks run in order, so the
                // first matching class wins.
                foreach (MessageContentVO content in result)
                {
                    MessageSummaryVO message = new MessageSummaryVO();
                    if (content is GatheringContent) {
                      message.headbg = "msg_2";
                    }else if(content is MerchantStationContent){
                      message.headbg="msg_2";
                    }else if(content is ResideContent){
                      message.headbg="msg_4";
                    }else if(content is BeScoutContent){
                      message.headbg="msg_0";
                    }else if(content is ScoutContent){
                      message.headbg="msg_0";
                    }else if(content is ReportContent){
                      message.headbg="msg_5";
                    }else if(content is MapTowerContent){
                        message.headbg = "msg_13";
                    }

                    message.SetContent(new List<MessageContentVO>() { content });
                    totalMessages.Add(message);
                }
                // Sorting is needed because grouped lines are added after the page rows and
                // existing lines may have been updated.
                OrderList(totalMessages);
                break;
            //monster report
            case MessageViewTab.MONSTER_REPORT:
                // Monster reports are paged one row per summary, each with the same header
                // background.
                query = "SELECT * FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) 
                + ") AND type in (" + MessageTypesToStrings(types) + ") ORDER BY created_at DESC, id DESC";
                result = GetMessageListByQuery(query, page);

                foreach (MessageContentVO content in result)
                {
                    MessageSummaryVO message = new MessageSummaryVO();
                    message.headbg = "msg_3";
                    message.SetContent(new List<MessageContentVO>() { content });
                    totalMessages.Add(message);
                }
                break;
            //mail box
            case MessageViewTab.MAILBOX:
                //every type one line
                query = "SELECT *,max(created_at) AS m FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) 
                + ") GROUP BY category,type ORDER BY created_at DESC,id DESC";
                // The mailbox shows one line per category and type pair, holding its newest
                // message, paged by those pairs.
                result = GetMessageListByQuery(query, page);

                foreach (MessageContentVO content in result)
                {
                    MessageSummaryVO message = new MessageSummaryVO();
                    message.SetContent(new List<MessageContentVO>() { content });
                    totalMessages.Add(message);

                }
                break;
        }
        
        return totalMessages;
    }

    /// <summary>
    /// Runs a query without paging and builds its rows. The REPORTS tab uses it so that all grouped
    /// lines are read at once.
    /// </summary>
    private List<MessageContentVO> GetLatestMessageByQuery(string query)
    {
	    SqliteDataReader reader = DB.ExecuteQuery(query);
		List<MessageContentVO> result = GenerateData (reader);
		reader.Close ();
		DB.CloseSqlConnection();

	    return result;
    }

	/// <summary>
	/// Appends a LIMIT clause, so the query passed in must not already have one. A page below 1 is
	/// treated as 1.
	/// </summary>
	public List<MessageContentVO> GetMessageListByQuery (string query, int page)
	{
		SqliteDataReader reader = null;
		if (page < 1) {
			page = 1;
		}

		// For example, page 3 reads rows 20–29 ("LIMIT 20, 10").
		int start = (page - 1) * numPerPage;
		query += " LIMIT " + start + ", " + numPerPage;
		reader = DB.ExecuteQuery (query);
	    List<MessageContentVO> result = GenerateData (reader);
		reader.Close ();
		DB.CloseSqlConnection();

	    return result;
	}

    /// <summary>
    /// Counts every stored message of one category and type, read or not.
    /// </summary>
    public int GetMessageCountByCategoryAndType(int category, long type)
    {
        string query = "SELECT COUNT(1) as cnt FROM messages WHERE category=" + category + " AND type =" + type;
        return GetMessageCountByQuery(query);

    }

    /// <summary>
    /// Counts the lines the tab's list shows, using the same grouping as GetSummaryListByViewTab,
    /// so callers can compare it with the list length to tell whether more pages exist.
    /// </summary>
    public int GetMessageCountByViewTab(MessageViewTab tab)
    {
        string query = string.Empty;
        int[] categorys = GetCategorysByViewTab(tab);
        long[] types = GetTypesByViewTab(tab);
        int count = 0;

        switch (tab)
        {
            //news tab
            case MessageViewTab.NEWS:
                query = "SELECT COUNT(1) as cnt FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ")";
                break;
            //report tab
            case MessageViewTab.REPORTS:
                // Each grouped type counts as one line if it has any row. For example, rows under
                // types 1 and 16 but none under 17 add 2.
                types = GetTypesByViewTab(tab, false, true);
                foreach (long type in types)
                {
                    //query from message history
                    query = "SELECT COUNT(1) as cnt FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ") AND type in (" + type + ")";
                    int singleItem = GetMessageCountByQuery(query);
                    // The single-line reports counted by the query after the switch are added to
                    // this grouped-line total at the return.
                    count += singleItem > 0 ? 1 : 0;
                }

                types = GetTypesByViewTab(tab, false, false);
                query = "SELECT COUNT(1) as cnt FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ") AND type in (" + MessageTypesToStrings(types) + ")";
                break;
            //monster report
            case MessageViewTab.MONSTER_REPORT:
                query = "SELECT COUNT(1) as cnt FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ") AND type in ("
                    + MessageTypesToStrings(types) + ")";
                break;
            //mail box
            case MessageViewTab.MAILBOX:
                //several type together
                query = "SELECT COUNT(1) as cnt FROM (SELECT * FROM messages where category in (" + MessageCategorysToStrings(categorys) + ") group by category,type)";
                break;
        }
        // count is nonzero only for REPORTS.
        return GetMessageCountByQuery(query) + count;
    }

    /// <summary>
    /// The query must return a column named cnt. Only the first row is read.
    /// </summary>
    private int GetMessageCountByQuery(string query)
    {
		SqliteDataReader reader = DB.ExecuteQuery (query);

		reader.Read ();

		// A COUNT query always returns one row, so the Read above always has a row to read.
		int colIdx = reader.GetOrdinal ("cnt");
		int total = reader.GetInt32 (colIdx);
		reader.Close ();
		DB.CloseSqlConnection();

	    return total;
    }

    /// <summary>
    /// Counts unread messages of one category and type.
    /// </summary>
    public int GetUnReadMessageCountByCategoryAndType(int category, long type)
    {
        string query = string.Empty;
        // In private and alliance-to-all categories, the player's own sent messages are stored
        // too, so they are left out of the unread count.
        if (category == MessageCategory.PRIVATE || category==MessageCategory.ALLIANCE_TOALL)
        {
            query = "SELECT COUNT(1) as cnt FROM messages WHERE category=" + category + " AND type=" + type + " AND status=0 AND from_id !=" + PlayerProxy.Instance.playerId;
        }
        else
        {
            query = "SELECT COUNT(1) as cnt FROM messages WHERE category=" + category + " AND type=" + type + " AND status=0";
        }
        return GetMessageCountByQuery(query);
    }

    /// <summary>
    /// Counts the unread messages behind a tab. The mailbox leaves out the player's own messages.
    /// </summary>
    public int GetUnReadMessageCountByViewTab(MessageViewTab tab)
    {
        string query = string.Empty;
        int[] categorys = GetCategorysByViewTab(tab);
        long[] types = GetTypesByViewTab(tab);

        switch (tab)
        {
            //news tab
            case MessageViewTab.NEWS:
                query = "SELECT COUNT(1) as cnt FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ") AND status=0";
                break;
            //report tab
            case MessageViewTab.REPORTS:
                // This uses the full report type list, so grouped and single-line types are both
                // counted.
                query = "SELECT COUNT(1) as cnt FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ") AND type in (" + MessageTypesToStrings(types) + ") AND status=0";
               
   
                break;
            //monster report
            case MessageViewTab.MONSTER_REPORT:
                query = "SELECT COUNT(1) as cnt FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ") AND type in ("
                    + MessageTypesToStrings(types) + ") AND status=0";
                break;
            //mail box
            case MessageViewTab.MAILBOX:
                query = "SELECT COUNT(1) as cnt FROM messages WHERE category in (" + MessageCategorysToStrings(categorys) + ") AND status=0 AND from_id !=" + PlayerProxy.Instance.playerId;
                break;
        }
        return GetMessageCountByQuery(query);
    }

    /// <summary>
    /// Maps a tab to the category values it covers. Any other tab gets null.
    /// </summary>
    private int[] GetCategorysByViewTab(MessageViewTab tab)
    {
        int[] result = null;
        switch (tab)
        {
            case MessageViewTab.NEWS:
                result = new int[] { 0 };
                break;
            case MessageViewTab.REPORTS:
                result = new int[] { 1 };
                break;
            case MessageViewTab.MONSTER_REPORT:
                result = new int[] { 1 };
                break;
            case MessageViewTab.MAILBOX:
                result = new int[] { 2, 7 };
                break;
        }
        return result;
    }

    /// <summary>
    /// Maps a tab to its message types. For REPORTS, isAll gives every report type, and otherwise
    /// isSingleItem chooses between the grouped types and the single-line types.
    /// </summary>
    private long[] GetTypesByViewTab(MessageViewTab tab, bool isAll = true, bool isSingleItem = false)
    {
        long[] result = null;
        switch (tab)
        {
            case MessageViewTab.NEWS:
                //0:sys 18:report
                result = new long[] { 0, 18 };
                break;
            case MessageViewTab.REPORTS:
                // isAll defaults to true, so callers that want the grouped or single-line list
                // must pass false for it.
                if (isAll)
                {
                    result = new long[] { 1, 16, 17, 3, 4, 5, 7, 8, 
                        14, 15, 20, 21, 22, 23, 24, 25 };
                }
                else if(isSingleItem)
                {
                    result = new long[] { 1, 16, 17 };
                }else
                {

                    result = new long[] { 3, 4, 5, 7, 8, 14, 15, 
                        20, 21, 22, 23, 24, 25 };
                }
                break;
            case MessageViewTab.MONSTER_REPORT:
                result = new long[] { 2, 26 };
                break;
            case MessageViewTab.MAILBOX:
                //every category
                result = new long[] { };
                break;
        }
        return result;
    }

    /// <summary>
    /// Joins the values with commas for an SQL IN list. For example, {2,7} gives "2,7" and {1}
    /// gives "1".
    /// </summary>
    private string MessageCategorysToStrings(int[] categorys)
    {
        string categoryString = string.Empty;
        if (categorys.Length > 1)
        {
            for (int i = 0; i < categorys.Length - 1; ++i)
            {
                categoryString += categorys[i] + ",";
            }
        }
        // An empty array would index -1 here and throw. Every tab's category array has at least
        // one element.
        categoryString += categorys[categorys.Length - 1];

        return categoryString;
    }

    /// <summary>
    /// Works the same way as MessageCategorysToStrings and also needs at least one element. The
    /// mailbox queries, whose type array is empty, filter by category only and never call it.
    /// </summary>
    private string MessageTypesToStrings(long[] types)
    {
        string categoryString = string.Empty;
        if (types.Length > 1)
        {
            for (int i = 0; i < types.Length - 1; ++i)
            {
                categoryString += types[i] + ",";
            }
        }
        categoryString += types[types.Length - 1];

        return categoryString;
    }

    /// <summary>
    /// Forwards the reward claim to the server by message id and category. Updating the local row
    /// is left to the callbacks.
    /// </summary>
    public void CollectReward(NewsContent content, Action callBack, Action errorCallBack)
    {
        NetProxy.Instance.CollectReward(content.id, content.category, callBack, errorCallBack);
    }
}
