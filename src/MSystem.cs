/*
 * Keeps the logged-in player's session state in static fields and talks to the game server with
 * one-shot binary requests. Each request method builds a packet and hands it to ConnetToData
 * together with a callback that decodes the reply. The packet is a total-length field, then a
 * command-number field, then that command's own fields. ConnetToData opens a fresh TCP connection
 * per request and stores the reply in the single shared connectToResult slot. It runs the callback
 * while still holding connectLock, so decoding has to happen inside that callback before another
 * reply overwrites the slot. Login fills seed and playerId, which LoginToMain and most later
 * requests put into their packets.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

public class MSystem
{

	/// <summary>
	/// Filled from bytes 4–7 of the Login and LoginToMain replies. LoginToMain sends it back
	/// together with an MD5 of seed and playerId.
	/// </summary>
	public static int seed = 0;
	/// <summary>
	/// Set by the login replies and by LoginResult, and written as a field into most later
	/// requests, so it stays 0 until a login reply has been decoded.
	/// </summary>
	public static int playerId = 0;
	/// <summary>
	/// Gate address read from the tail of the Login and LoginToMain replies. Its byte length comes
	/// from the 4 bytes just before it.
	/// </summary>
	public static string gateIp;
	public static short gatePort=0;

	//玩家昵称
	public static string nikeName;
	/// <summary>
	/// Overwritten by the GetSex reply and by LoginResult, each of which takes one raw byte of the
	/// reply.
	/// </summary>
	public static byte sex = 0;
	public static string headImgURL;
	public static int isNew = 0;
	public static int isNewCard1 = 0;
	public static int isNewCard2 = 0;



	public static string locationPath="位置未获取";
	public static string selfPos = string.Empty;

	//购买信息
	public static int state=0;//0：laj     1：duo
	public static string buyInfo;//level,123456,res
	public static int gm=0;//0:普通玩家     1：gm
	
	/// <summary>
	/// Raised by SetReconnect together with ReconnectTime.
	/// </summary>
	public static bool Reconnecting=false;
	public static DateTime ReconnectTime;
	public static string SelfIP;
	public static byte SelfPos;

	public static bool HaveDesk=false;//桌子上是否还有玩家
	public static int ready = 0;
	public static int score = 0;
	/// <summary>
	/// Holds the trailing length-prefixed message decoded at the very end of LoginResult.
	/// </summary>
	public static string messa;
	public static float heatTime;

	public static string playerName;

	//等级
	public static short level = 0;

	public static int exp = 0;
	//资产
	public static int gold = 0;

	//总盘数
	public static int sumTime = 0;
	//胜利局数
	public static int winTime = 0;

	//房间数量
	public static int roomCount=0;
	//升级情况
	public static int upGrade = 0;
	//升级文字
	public static string gradeText;
	//升级网址
	public static string gradeUrl;
	//新注册账号奖励欢乐豆
	public static int newGold = 0;
	//有没有托管
	public static int tuoguanRet = 0;
	//托管输赢的欢乐豆
	public static int tuoguanGold=0;
	//登陆天数
	public static int continueLogin = 0;
	//连续登陆获得的欢乐豆
	public static int continueGold = 0;
	public static byte roomId = 0;
	public static int antes=0;
	private static int ratet=0;
	public static int limit1=0;
	public static int limit2=0;
	public static int card1Num=-1;
	public static int card2Num=-1;
	public static int fieldType=0;
	/// <summary>
	/// Writes through this property also push the new value to UI_DialogManage.SetRate, which keeps
	/// the dialog in step. Assigning ratet directly skips that call.
	/// </summary>
	public static int Ratet{
		get{
			return ratet;
		}
		set{
			ratet=value;
			UI_DialogManage.SetRate(ratet);
		}
	}
	public static string Tag = "RankingActivity";
	public static string activit = string.Empty;

	public static bool isRefresh = false;

	public static int huodongGold=0;

	public static byte ConnectError;

	#region  问题修改的表现形式


	/// <summary>
	/// The one reply slot shared by all requests. ConnetToData replaces it with each new reply, or
	/// sets it to null when the connect or read throws, the client is not connected, or the reply
	/// has 4 bytes or fewer. Callbacks must read it before the next reply lands.
	/// </summary>
	private static MResult connectToResult;

	#region 客户端通信
	/// <summary>
	/// Replies are handed on one at a time.
	/// </summary>
	private static readonly object connectLock = new object();
	#endregion

	#endregion

	#region 读取消息改进


	/// <summary>
	/// Marks a reconnect as under way and stamps ReconnectTime with the local clock at that moment.
	/// </summary>
	public static void SetReconnect(){
		Reconnecting=true;
		ReconnectTime=DateTime.Now;
	}

	#endregion

	/// <summary>
	/// 检测邀请码
	/// </summary>
	public static MResult chekeInvitation(int invte, StartCoroutineOb.FinishFunction result)
	{
		// res is assigned only inside the ConnetToData callback, from the shared reply slot.
		MResult res = null;
		try
		{
			byte[] seq, token, tokenLength;
			// GetToken fills the sequence, token and token-length fields that sit between the
			// header and the payload of every request that calls it.
			ServerTool.GetToken(out seq, out token, out tokenLength);
			byte[] inv = Util.toLH(invte);
			// This array is sized only to learn the packet length. The extra 8 counts the length
			// and command fields, which are not in the sum, and the array itself is replaced by
			// the concatenation below.
			byte[] sendByte = new byte[seq.Length + tokenLength.Length + token.Length + inv.Length + 8];
			// The length field counts the whole packet, header included.
			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(23);
			// Appended in the order length, command 23, seq, token length, token, invite code. Any
			// field added here must also be added to the size sum above.
			sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes, cmdBytes), seq), tokenLength), token), inv);
			ConnetToData(sendByte, () =>
			{
				res = connectToResult;


				if (res != null && res.isSuccess())
				{
					// On success the first 4 reply bytes replace errorCode as a decimal string, so
					// bytes that decode to 0 become "0".
					res.errorCode = Util.lBytesToInt(Util.getPartOfBytes(res.data, 0, 4)) + "";
				}
				// The caller's callback runs only after errorCode has been rewritten.
				if (result != null)
					result();
			});
		}
		catch (Exception ex)
		{
			LogUtils.debug(Tag, ex.ToString());
		}
		return res;
	}

	/// <summary>
	/// 注册协议
	/// </summary>
	/// <param name="accname">用户名或手机号</param>
	/// <param name="pass">密码</param>
	/// <param name="cardid">设备唯一码</param>
	/// <param name="name">设备名称(如iphone5s或mi4w)</param>
	/// <param name="invte">推广码</param>
	/// <param name="carname">平台类型:BaiDu,YingYongHui,360ShouJi,DouJia,xiaomi,UC,taptap,huawei,tengxun,efun,nduo,sougou,jinli,OPPO,vivo,91,PP,lianxiang,333,All,KUPAI,allTV,HUASHENG,yougai,kuaiyong,chongji,yinliang,putao,GreenForest,GLALA,file,runwan,meizu,VIVID,CYOU,FiveG,shangwan</param>
	/// <returns></returns>
	public static MResult register(string accname, string pass, string cardid, string name, int invte, string carname, string nicknameStr, string phone_etStr, StartCoroutineOb.FinishFunction result)
	{
		LogUtils.debug("AppConfig", "accname-" + accname + ";name=" + name + ";invte=" + invte + ";cardid=" + cardid);
		MResult res = null;
		try
		{

			byte[] seq, token, tokenLength;
			ServerTool.GetToken(out seq, out token, out tokenLength);
			// Each string field is encoded with ServerTool.GetUTF8 and preceded by its encoded
			// byte length, not its character count.
			byte[] accName = ServerTool.GetUTF8(accname);
			byte[] accLenght = Util.toLH(accName.Length);

			byte[] passWord = ServerTool.GetUTF8(pass);
			byte[] passWordLenth = Util.toLH(passWord.Length);

			byte[] cPassWord = ServerTool.GetUTF8(cardid);
			byte[] cPsLenth = Util.toLH(cPassWord.Length);

			byte[] inv = Util.toLH(invte);

			byte[] pName = ServerTool.GetUTF8(name);
			byte[] pLenth = Util.toLH(pName.Length);

			byte[] cname = ServerTool.GetUTF8(carname);
			byte[] cnameLenth = Util.toLH(cname.Length);
			byte[] nicknames = ServerTool.GetUTF8(nicknameStr);
			byte[] nicknamesLenth = Util.toLH(nicknames.Length);

			byte[] phones = ServerTool.GetUTF8(phone_etStr);
			byte[] phonesLenth = Util.toLH(phones.Length);

			// Size sum for command 20: the seq and token fields, then the account, password, card
			// id, invite code, device name, platform, nickname and phone fields, plus 8 for the
			// header.
			byte[] sendByte = new byte[seq.Length + tokenLength.Length +
				+token.Length + accLenght.Length + accName.Length + passWordLenth.Length +
				passWord.Length + cPsLenth.Length + cPassWord.Length + inv.Length +
				pLenth.Length + pName.Length + cnameLenth.Length + cname.Length + nicknamesLenth.Length
				+ nicknames.Length + phonesLenth.Length + phones.Length
				+ 8];
			byte[] lengthBytes = Util.toLH(sendByte.Length);

			byte[] cmdBytes = Util.toLH(20);
			// Order: header, seq, token length, token, account, password, card id, invite code,
			// device name, platform name, nickname, phone. Each string comes right after its
			// length field.
			sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes, cmdBytes), seq), tokenLength), token), accLenght), accName), passWordLenth), passWord), cPsLenth), cPassWord), inv), pLenth), pName), cnameLenth), cname), nicknamesLenth), nicknames),phonesLenth),phones);
			ConnetToData(sendByte, () =>
			{
				res = connectToResult;

				if (res != null && res.isSuccess())
				{
					res.errorCode = Util.lBytesToInt(Util.getPartOfBytes(res.data, 0, 4)) + "";
				}

				if (result != null)
					result();
			});
		}
		catch (Exception ex)
		{
			LogUtils.debug("", ex.ToString());
		}
		return res;
	}

	/// <summary>
	/// Like LoginToMain and GetRelief, this sends no seq or token fields. Command 1 carries openId,
	/// platform, access token, refresh token and an MD5 check string, each preceded by its length.
	/// </summary>
	public static void Login (string m_openId, string m_plate, string m_accessToken, string m_refreshToken, StartCoroutineOb.FinishFunction result)
	{
		Debug.Log ("username=" + m_openId + ";password=" + m_plate);
		try {
			byte[] name = ServerTool.GetUTF8 (m_openId);
			byte[] nameLength = Util.toLH (name.Length);
			byte[] plate = ServerTool.GetUTF8 (m_plate);
			byte[] plateLength = Util.toLH (plate.Length);
			byte[] pass = ServerTool.GetUTF8 (m_accessToken);
			byte[] passLength = Util.toLH (pass.Length);
			byte[] refresh = ServerTool.GetUTF8 (m_refreshToken);
			byte[] refreshLength = Util.toLH (refresh.Length);
			// The check string is the MD5 of openId followed directly by the access token, with no
			// separator.
			string ps = Util.CreatMd5 (m_openId + m_accessToken);
			byte[] utfPs = ServerTool.GetUTF8 (ps);
			byte[] utfPsLength = Util.toLH (utfPs.Length);

			byte[] sendByte = new byte[nameLength.Length + name.Length + 
            plateLength.Length + plate.Length +
            passLength.Length + pass.Length +
            refreshLength.Length + refresh.Length +
            utfPsLength.Length + utfPs.Length + 8];
			byte[] lengthBytes = Util.toLH (sendByte.Length);
			byte[] cmdBytes = Util.toLH (1);
			sendByte = Util.collectTwoBytes (Util.collectTwoBytes (Util.collectTwoBytes (Util.collectTwoBytes (Util.collectTwoBytes (Util.collectTwoBytes (Util.collectTwoBytes (Util.collectTwoBytes (Util.collectTwoBytes (Util.collectTwoBytes (Util.collectTwoBytes (lengthBytes, cmdBytes), nameLength), name), plateLength), plate), passLength), pass), refreshLength), refresh), utfPsLength), utfPs);
			// index walks the reply: errorCode at 0–3, seed at 4–7, playerId at 8–11, IP length at
			// 12–15, then the IP text and a 2-byte port. With an IP length of 13 the port sits at
			// bytes 29–30.
			ConnetToData (sendByte, () => {
				int index = 0;
				Debug.Log ("连接成功开始进入大厅");
				// If connectToResult is null or too short, the exception is logged here and any
				// statics parsed so far keep their new values. result still runs afterwards.
				try {
					connectToResult.errorCode = Util.lBytesToInt (Util.getPartOfBytes (connectToResult.data, index, 4)) + "";

					index += 4;

					seed = Util.lBytesToInt (Util.getPartOfBytes (connectToResult.data, index, 4));
					index += 4;

					playerId = Util.lBytesToInt (Util.getPartOfBytes (connectToResult.data, index, 4));
					index += 4;
					int ipLength = Util.lBytesToInt (Util.getPartOfBytes (connectToResult.data, index, 4));
					index += 4;
					gateIp = ServerTool.GetUTF8 (Util.getPartOfBytes (connectToResult.data, index, ipLength));
					index += ipLength;
					gatePort = Util.lBytesToShort (Util.getPartOfBytes (connectToResult.data, index, 2));
					Debug.Log ("seed=" + seed + ",plaayerID=" + playerId + ",ip=" + gateIp + ",端口号=" + gatePort);
				} catch (Exception ex) {
					Debug.Log (ex.ToString ());
				}
				Debug.Log (result == null);
				if (result != null)
					result ();
			});
		} catch (Exception ex) {
			LogUtils.debug (Tag, ex.ToString ());
		}
	}

	/// <summary>
	/// Command 11 sends the seed and playerId obtained from Login, each with a length field, plus
	/// the MD5 of their decimal strings joined together.
	/// </summary>
	public static void LoginToMain(StartCoroutineOb.FinishFunction result){
		try{
			byte[] seedl=Util.toLH(seed);
			byte[] seedLen=Util.toLH(seedl.Length);
			byte[] id=Util.toLH(playerId);
			byte[] idLen=Util.toLH(id.Length);
			// For example, seed 12 and playerId 345 hash the string "12345".
			string ps = Util.CreatMd5(seed.ToString() + playerId.ToString());
			
			byte[] pass = ServerTool.GetUTF8(ps);
			byte[] passLength=Util.toLH(pass.Length);
			
			byte[] cmd=Util.toLH(11);
			byte[] sendByte = new byte[seedLen.Length+seedl.Length+idLen.Length+id.Length+passLength.Length+pass.Length+8];
			byte[] lengthBytes=Util.toLH(sendByte.Length);
			sendByte=Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes, cmd), seedLen), seedl), idLen), id),passLength),pass);
			ConnetToData(sendByte,  () => {
				int index=0;
				try {
				// The reply layout matches Login's (errorCode, seed, playerId, IP length, IP,
				// port) and overwrites the same statics.
				connectToResult.errorCode=Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 4))+"";
				
				index += 4;
				
				seed=Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 4));
				index+=4;
				
				playerId=Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 4));
				index+=4;
				int ipLength=Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data,index,4));
				index+=4;
				gateIp=ServerTool.GetUTF8(Util.getPartOfBytes(connectToResult.data,index,ipLength));
				index+=ipLength;
				// The 2 port bytes go through lBytesToInt and are cast to short here, where Login
				// uses lBytesToShort.
				gatePort=(short)Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 2));
				} catch (Exception ex) {
					Debug.Log (ex.ToString ());
				}
				if (result != null)
					result ();
			});
		}catch(Exception ex){
			LogUtils.debug(Tag, ex.ToString());
		}
	}


	/// <summary>
	/// Decodes a full profile reply from connectToResult into the player statics. Every offset
	/// after the name depends on the name and nickname lengths that come before it.
	/// </summary>
	private static void LoginResult(){
		MResult res = connectToResult;
		
		if (res != null && res.isSuccess()){
			
			res.errorCode = Util.lBytesToInt(Util.getPartOfBytes(res.data, 0, 4)) + "";
			
			LogUtils.debug(Tag, "errorCode--" + res.errorCode);
			
			// Fixed part: errorCode at 0–3, playerId at 4–7, name length at 8–11, and the name
			// from byte 12.
			playerId = Util.lBytesToInt(Util.getPartOfBytes(res.data, 4, 4));
			
			LogUtils.debug(Tag, "playerId--" + playerId);
			
			int nameLen = Util.lBytesToInt(Util.getPartOfBytes(res.data, 8, 4));
			
			playerName = Encoding.UTF8.GetString(Util.getPartOfBytes(res.data, 12, nameLen));
			LogUtils.debug(Tag, "playerName--" + playerName);
			// The nickname length follows the name at 12 + nameLen, and the nickname text starts
			// at 16 + nameLen.
			int nikeNameLength=Util.lBytesToInt(Util.getPartOfBytes(res.data,nameLen+12,4));
			
			nikeName=Encoding.UTF8.GetString(Util.getPartOfBytes(res.data,nameLen+16,nikeNameLength));
			
			LogUtils.debug(Tag, "nikeNameLength--" + nikeName);
			sex = Util.getPartOfBytes(res.data, nameLen + 16+nikeNameLength, 1)[0];
			LogUtils.debug(Tag, "sex--" + sex);
			// level is 2 bytes read with Util.byteToShort, a different helper from the lBytesToInt
			// used for the 4-byte fields.
			level = Util.byteToShort(Util.getPartOfBytes(res.data, nameLen + 17+nikeNameLength, 2));
			LogUtils.debug(Tag, "level--" + level);
			
			// tempLength is the offset just past level. For example, nameLen 5 and a nickname
			// length of 6 put sex at 27, level at 28–29 and exp at 30.
			int tempLength=nameLen + 19+nikeNameLength;
			LogUtils.debug(Tag,"字节tempLength--"+tempLength);
			exp = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength, 4));
			LogUtils.debug(Tag, "经验--" + exp);
			
			gold = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 4, 4));
			LogUtils.debug(Tag, "欢乐豆数--" + gold+"-----字节长度-"+(tempLength+4+4));
			
			
			sumTime = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 8, 4));
			LogUtils.debug(Tag,"总盘数--"+sumTime); 
			
			winTime = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 12, 4));
			LogUtils.debug(Tag,"赢的盘数--"+winTime); 
			
			newGold = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 16, 4));
			LogUtils.debug(Tag, "新注册账号奖励欢乐豆--" + gold+"-----字节长度-"+(tempLength+20));
			
			LogUtils.debug(Tag, " 新注册账号奖励欢乐豆--" + newGold);
			
			continueLogin = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 20, 4));
			LogUtils.debug(Tag, " 连续登陆第几天--" + continueLogin);
			
			continueGold = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 24, 4));
			// continueGold is also copied as text into singleDatas[2] of the reply object.
			res.singleDatas[2] = continueGold + "";
			LogUtils.debug(Tag, "连续登陆获得的欢乐豆--" + continueGold);
			
			LogUtils.debug(Tag,"连续登陆获得的欢乐豆字节tempLength--"+(tempLength+28));
			
			tuoguanRet = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 28, 4));
			LogUtils.debug(Tag,  " 有没有托管--" + tuoguanRet);
			
			// tuoguanRet occupies +28 to +31 and the next field starts at +33, so this layout
			// skips the byte at +32.
			tuoguanGold = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 33, 4));
			LogUtils.debug(Tag,  " 输赢的欢乐豆数--" + tuoguanGold); 
			
			upGrade = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 37, 4));
			LogUtils.debug(Tag, "需不需要升级--" + upGrade);
			
			// gradeUrl's length sits at +41 and its text at +45. gradeText's length and text
			// follow right after the URL.
			int gradeUrlLength = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 41, 4));
			LogUtils.debug(Tag, "gradeUrlLength--" + gradeUrlLength);
			gradeUrl = Encoding.UTF8.GetString(Util.getPartOfBytes(res.data, tempLength + 45, gradeUrlLength));
			LogUtils.debug(Tag, "gradeUrl--" + gradeUrl);
			
			int gradeTextLength = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength + 45 + gradeUrlLength, 4));
			LogUtils.debug(Tag, "gradeTextLength--" + gradeTextLength);
			gradeText = Encoding.UTF8.GetString(Util.getPartOfBytes(res.data, tempLength + 49 + gradeUrlLength, gradeTextLength));
			LogUtils.debug(Tag, "gradeText--" + gradeText);
			
			// Offset just past gradeText. For example, a URL length of 20 and a text length of 10
			// put roomCount at tempLength + 79.
			int tempLength2 = tempLength + 49 + gradeTextLength + gradeUrlLength;
			roomCount = Util.lBytesToInt(Util.getPartOfBytes(res.data, tempLength2, 4));
			LogUtils.debug(Tag, "房间数量--" + roomCount);
			
			LogUtils.debug(Tag,"字节--"+(tempLength2+4));
			int tempRoomLength=tempLength2+4;
			// Each room is a fixed 18-byte record: id 1 byte, type 1, multiple 4, player count 4,
			// limit1 4, limit2 4. The values are only logged.
			for(int i=0;i<roomCount;i++){
				LogUtils.debug(Tag,"------------------------"+tempRoomLength);
				byte rid = Util.getPartOfBytes(res.data, tempRoomLength, 1)[0];
				LogUtils.debug(Tag,"roomId--"+rid);
				byte rtype = Util.getPartOfBytes(res.data, tempRoomLength+1, 1)[0];
				LogUtils.debug(Tag,"roomType--"+rtype);
				int mulitpleString=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength+2, 4));
				LogUtils.debug(Tag,"-multiple--"+mulitpleString);
				int playerCount=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength+6, 4));
				LogUtils.debug(Tag,"playerCount--"+playerCount);
				int limOneCount=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength+10, 4));
				int limTwoCount=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength+14, 4));
				LogUtils.debug(Tag,"limit1--"+limOneCount+"--limit2-"+limTwoCount);
				tempRoomLength+=18;
			}
			// After the rooms come five 4-byte ints (activity id and four gold values) at
			// tempRoomLength + 0 to +16. With 2 rooms, tempRoomLength is tempLength2 + 40.
			int activitId=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength, 4));

			int gold1=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength+4, 4));

			int gold2=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength+8, 4));

			int gold3=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength+12, 4));

			int gold4=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength+16, 4));
			
			res.singleIntDatas=new int[]{activitId,gold1,gold2,gold3,gold4};

		    // The closing message length is at +20 and its text starts at +24.
		    int mLength=Util.lBytesToInt(Util.getPartOfBytes(res.data, tempRoomLength+20, 4));

			messa=Encoding.UTF8.GetString(Util.getPartOfBytes(res.data, tempRoomLength+24, mLength));

			LogUtils.debug(Tag, "message=" + activit+"-----huodongGold-----"+huodongGold);
		}
	}

	/// <summary>
	/// Command 4 sends playerId and a single room-id byte after the token fields.
	/// </summary>
	public static MResult requestLogin(int i, StartCoroutineOb.FinishFunction result)
	{
		LogUtils.debug(Tag,"-请求房间id-"+i);
		MResult res = null;
		try
		{
			byte[] seq, token, tokenLength;
			
			
			ServerTool.GetToken(out seq, out token, out tokenLength);
			byte[] uId=Util.toLH(playerId);
			byte[] roomid=new byte[1];
			// The cast keeps only the low 8 bits, so a room index of 300 would be sent as 44.
			roomid[0]=(byte)i;
			byte[] sendByte = new byte[seq.Length + tokenLength.Length + token.Length 
				+uId.Length+roomid.Length + 8];
			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(4);
			sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes,cmdBytes),seq),tokenLength), token), uId), roomid) ;
			ConnetToData(sendByte,  () => {
				if (result != null)
					result ();
			});
		}catch(Exception ex){
			LogUtils.debug( ex.ToString());
		}
		return res;
	}

	/// <summary>
	/// 获取平台充值记录
	/// </summary>
	public static void getPayRecord(StartCoroutineOb.FinishFunction result)
	{
		// Command 24 requests the player's recharge records, and the reply is decoded straight
		// into UI_GameMain.payList.
		try
		{
			byte[] seq, token, tokenLength;
			ServerTool.GetToken(out seq, out token, out tokenLength);
			byte[] pid = Util.toLH(playerId);
			byte[] sendByte = new byte[seq.Length + tokenLength.Length + token.Length + pid.Length + 8];
			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(24);
            sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes, cmdBytes), seq), tokenLength), token), pid);
            ConnetToData(sendByte, () =>
            {
				if (connectToResult != null && connectToResult.isSuccess())
				{
					// Reply: a 4-byte record count followed by fixed 12-byte records of gold,
					// state and time.
					int count = Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, 0, 4));//记录个数

					// page is true only when at least one record came back.
					if (count == 0)
                    {
                        connectToResult.page = false;
                    }
                    else
                    {
                        connectToResult.page = true;
                    }

                    int index = 4;
					
					LogUtils.debug("getPay", "count=" + count);

					// The list is cleared before refilling, so a count of 0 leaves it empty. A
					// failed reply skips this block and leaves the old list in place.
					UI_GameMain.payList.Clear();
					LogUtils.debug("qweqwe1");
				
					for (int i = 0; i < count; i++)
					{
						LogUtils.debug("qweqwe2");

						// Record i starts at 4 + 12·i, so the third record (i = 2) begins at byte
						// 28.
						int gold = Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 4));

						index += 4;

						// This local state hides the static state field, which the loop leaves
						// untouched.
						int state = Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 4));

						index += 4;

						int time = Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 4));

						index += 4;

						UI_GameMain.payList.Add(new Pay(state, gold, time));

						LogUtils.debug("getPay", "state=" + state + ";gold=" + gold + ";orderTime=" + time);
					}

					LogUtils.debug("getPay","------------");
					
					for (int i = 0; i < UI_GameMain.payList.Count; i++)
						LogUtils.debug("getPay", i + "---" + UI_GameMain.payList[i]);
				}

				LogUtils.debug("ttttt2");
				
				if (result != null)
					result();
			});
			
		}
		catch (Exception ex)
		{
			LogUtils.debug(ex.ToString());
		}
	}
	/// <summary>
	/// 获取任务
	/// </summary>
	/// <param name="result"></param>
	public static void getTask(StartCoroutineOb.FinishFunction result)
	{
		// Command 12 sends the token fields and playerId. The reply is left in connectToResult for
		// the caller's callback to read.
		try
		{
			byte[] seq, token, tokenLength;
			ServerTool.GetToken(out seq, out token, out tokenLength);
			byte[] pid = Util.toLH(playerId);
			byte[] sendByte = new byte[seq.Length + tokenLength.Length + token.Length + pid.Length + 8];
			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(12);
            sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes, cmdBytes), seq), tokenLength), token), pid);
            ConnetToData(sendByte, () =>
            {
				if (result != null)
					result();
			});
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
		}
	}
	/// <summary>
	/// 获取评论
	/// </summary>
	/// <param name="result"></param>
	public static void GetTalk(StartCoroutineOb.FinishFunction result){
		// Command 26 fills UI_GameMain.payTalkList with records whose length varies with the name
		// inside each one.
		try
		{
			byte[] seq, token, tokenLength;
			ServerTool.GetToken(out seq, out token, out tokenLength);
			byte[] pid = Util.toLH(playerId);
			byte[] sendByte = new byte[seq.Length + tokenLength.Length + token.Length + pid.Length + 8];
			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(26);
			sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes, cmdBytes), seq), tokenLength), token), pid);
			ConnetToData(sendByte, () =>
			{
				if (connectToResult != null && connectToResult.isSuccess())
				{
					int count = Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, 0, 4));
					int index = 4;
					LogUtils.debug("getPay", "count=" + count);

					UI_GameMain.payTalkList.Clear();
					for (int i = 0; i < count; i++)
					{
						int gold = Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 4));

						index += 4;
						// Each record is gold (4), name length (4), name, state (4), so the next
						// record starts 12 + nameLength bytes later.
						int nameLength=Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 4));
						index += 4;
						string namePlayer=Encoding.UTF8.GetString(Util.getPartOfBytes(connectToResult.data, index, nameLength));
						index+=nameLength;
						int  state=Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, index, 4));
						index += 4;
						// Uses the Pay constructor that takes a name string in place of a time.
						UI_GameMain.payTalkList.Add(new Pay(state, gold,namePlayer));

					}
				}

				if (result != null)
					result();
			});

		}
		catch (Exception ex)
		{
			LogUtils.debug(Tag, ex.ToString());
		}
	}

	/// <summary>
	/// Command 25 sends playerId and the comment text, preceded by its length.
	/// </summary>
	public static void SendTalk(string content,StartCoroutineOb.FinishFunction result){
		try{
			byte[] seq, token, tokenLength;
			ServerTool.GetToken(out seq, out token, out tokenLength);
			byte[] pid = Util.toLH(playerId);

			byte[] c = ServerTool.GetUTF8 (content);
			byte[] cLength = Util.toLH (c.Length);

			byte[] sendByte = new byte[seq.Length + tokenLength.Length + token.Length + pid.Length + cLength.Length+c.Length+8];



			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(25);
			sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes, cmdBytes), seq), tokenLength), token), pid),cLength), c);
			ConnetToData(sendByte, () =>
			{
				// GetConnectToResult returns the same shared slot as connectToResult.
				if (GetConnectToResult != null && GetConnectToResult.isSuccess())
				{
					GetConnectToResult.errorCode = Util.lBytesToInt(Util.getPartOfBytes(GetConnectToResult.data, 0, 4)) + "";
				}
				if (result != null)
					result();
			});
			
		}catch(Exception ex){
			Debug.LogError(ex.ToString());
		}
	}

	/// <summary>
	/// 设置性别
	/// </summary>
	/// <param name="sexChoose">性别--男1,女0</param>
	/// <returns></returns>
	public static MResult GetSex(byte sexChoose,StartCoroutineOb.FinishFunction result)
	{
		// Command 2 sends playerId and the chosen sex as one raw byte.
		LogUtils.debug( Tag,"sex-"+sexChoose);
		MResult res = null;
		try
		{
			byte[] seq, token, tokenLength;
			ServerTool.GetToken(out seq, out token, out tokenLength);
			byte[] userid=Util.toLH(playerId);
			LogUtils.debug(Tag,"传入的是--sex-"+sexChoose); 
			byte[] sexBytes = new byte[]{sexChoose};
			byte[] sendByte = new byte[seq.Length + tokenLength.Length + token.Length + userid.Length + sexBytes.Length + 8];
			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(2);
			sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes,cmdBytes),seq), tokenLength), token), userid), sexBytes) ;
			ConnetToData(sendByte,  () => {
				try {
				// Reply: errorCode in bytes 0–3, then in byte 4 the sex the server stored, which
				// replaces the static sex.
				GetConnectToResult.errorCode = Util.lBytesToInt(Util.getPartOfBytes(GetConnectToResult.data, 0, 4)) + "";
				LogUtils.debug(Tag, "errorCode--" + GetConnectToResult.errorCode);
				sex = Util.getPartOfBytes(GetConnectToResult.data, 4, 1)[0];
				LogUtils.debug(Tag, "MSystem.sex--" + sex);
				} catch (Exception ex) {
					Debug.Log (ex.ToString ());
				}
				if (result != null)
					result ();
			});
		}catch(Exception ex){
			LogUtils.debug(Tag,ex.ToString());
		}
		return res;
	}

	/// <summary>
	/// 设置昵称
	/// </summary>
	/// <param name="name">昵称</param>
	/// <returns></returns>
	public static MResult GetName(string name,StartCoroutineOb.FinishFunction result)
	{
		// Command 3 sends playerId and the new nickname, preceded by its length.
		LogUtils.debug( Tag,"name-"+name);
		MResult res = null;
		try
		{
			byte[] seq, token, tokenLength;
			ServerTool.GetToken(out seq, out token, out tokenLength);
			byte[] userid=Util.toLH(playerId);
			LogUtils.debug(Tag,"传入的是--name-"+name); 
			byte[] nic=ServerTool.GetUTF8(name);
			byte[] nicLength=Util.toLH(nic.Length);
			byte[] sendByte = new byte[seq.Length + tokenLength.Length + token.Length + userid.Length + nicLength.Length+nic.Length + 8];
			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(3);
			sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes,cmdBytes),seq), tokenLength), token), userid),nicLength), nic) ;
			ConnetToData(sendByte,  () => {
				try {
				// The reply's nickname length is at bytes 4–7 and its text starts at 8. Bytes 0–3
				// are skipped, and errorCode is not rewritten here.
				int nikeNameLength=Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, 4, 4));
				nikeName=ServerTool.GetUTF8(Util.getPartOfBytes(connectToResult.data,8,nikeNameLength));
				} catch (Exception ex) {
					Debug.Log (ex.ToString ());
				}
				if (result != null)
					result ();
			});
		}catch(Exception ex){
			LogUtils.debug(Tag,ex.ToString());
		}
		return res;
	}

	/// <summary>
	/// 32(条件判断--低于5000时MSystem.gold取这个欢乐豆)
	/// </summary>
	/// <returns></returns>
	public static void GetRelief(StartCoroutineOb.FinishFunction result)
	{
		try
		{

			// Command 92 carries only the header, so the length field holds 8. No token or
			// playerId is sent.
			byte[] sendByte = new byte[8];
			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(92);
			sendByte = Util.collectTwoBytes(lengthBytes, cmdBytes) ;
			ConnetToData(sendByte,  () => {
				if (result != null)
					result ();
			});
		}catch(Exception ex){
			LogUtils.debug(Tag,ex.ToString());
		}
	}



	/// <summary>
	/// Command 5. On success, the first 4 reply bytes become the new gold.
	/// </summary>
	public static void refreshGold(StartCoroutineOb.FinishFunction result)
	{
		try
		{
			byte[] seq, token, tokenLength;
			ServerTool.GetToken(out seq, out token, out tokenLength);
			byte[] pid = Util.toLH(playerId);
			byte[] sendByte = new byte[seq.Length + tokenLength.Length + token.Length + pid.Length + 8];
			byte[] lengthBytes = Util.toLH(sendByte.Length);
			byte[] cmdBytes = Util.toLH(5);
			sendByte = Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(lengthBytes, cmdBytes), seq), tokenLength), token), pid);
			ConnetToData(sendByte, () =>
			{
				if (connectToResult != null && connectToResult.isSuccess())
				{
					gold = Util.lBytesToInt(Util.getPartOfBytes(connectToResult.data, 0, 4));
					// result runs only inside the success branch, so on a failed or null reply the
					// caller's callback is not invoked.
					if (result != null)
						result();
				}

				
			});
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
		}
	}

	/// <summary>
	/// 获取报文返回信息
	/// </summary>
	public static MResult GetConnectToResult {
		// Read-only view of the shared reply slot, for callers' callbacks.
		get {
			return connectToResult;
		}
	}
	#region 请求回调改造
	
	/// <summary>
	/// 实现连接到服务器
	/// 无返回值
	/// </summary>
	/// <param name="requestData">消息文头+有效数据</param>
	private static void ConnetToData(byte[] requestData, StartCoroutineOb.FinishFunction result)
	{
		// Logs the outgoing bytes, resolves AppConfig.host and connects asynchronously. Everything
		// after BeginConnect runs on the connect callback's thread, so this method returns before
		// any reply arrives.
		LogUtils.debug("请求数据连接",Util.byteToString(requestData));

		byte[] outBytes = null;
		try
		{
			//连接服务器，并获取返回结果

			string ip=domain2ip(AppConfig.host);
			// domain2ip returns an exception message when the lookup fails. IPAddress.Parse then
			// throws, and the outer catch reports a null result.
			Debug.Log(ip+" "+AppConfig.port);
			AddressFamily addressFamily = AddressFamily.InterNetwork;
			// Each request keeps its own connection, and its callback reads the result it was given.
			TcpClient client = new TcpClient(addressFamily);
			// Declared outside the inner try so it can be closed afterwards whatever happened.
			NetworkStream ntwStream = null;

			client.BeginConnect(IPAddress.Parse(ip), AppConfig.port, delegate(IAsyncResult asyncResult){
				// The lock covers the whole exchange and the caller's callback, so no other
				// connect callback can replace connectToResult while one callback is still reading
				// it.
				lock(connectLock){
				try{
				client.EndConnect(asyncResult);
				LogUtils.debug("连接服务器状态:",client.Connected+"");
				if(client.Connected){
					ntwStream=client.GetStream();
					if(ntwStream.CanWrite){
						LogUtils.debug( Tag, "开始写入消息: ");
						// 将请求消息写入请求流中
						ntwStream.Write(requestData, 0, requestData.Length);
						
						// 读取流中的请求返回消息，存入outBytes中
						outBytes = new byte[16384];
						// The first read fills at most 16384 bytes and may hold only part of the
						// reply.
						int receiveLength = ntwStream.Read(outBytes, 0, outBytes.Length);
						// A reply in several segments is read on up to the length its header declares.
						int streamLength = receiveLength >= 4 ? Util.lBytesToInt(Util.getPartOfBytes(outBytes, 0, 4)) : 0;
						// The declared total length decides how far to read. For example, a first
						// read of 1460 bytes with a declared length of 20000 grows the buffer to
						// 20000 and keeps reading until 20000 bytes arrive or Read returns 0.
						if (streamLength > outBytes.Length)
							Array.Resize(ref outBytes, streamLength);
						while (receiveLength < streamLength)
						{
							int n = ntwStream.Read(outBytes, receiveLength, outBytes.Length - receiveLength);
							if (n <= 0)
								break;
							receiveLength += n;
						}
						LogUtils.debug(Tag,"接收到服务器返回的数据长度: " + receiveLength+"----"+outBytes.Length);
						
						// A reply of 4 bytes or fewer holds no more than the length field and is
						// treated as no reply.
						if (receiveLength > 4)
						{
							connectToResult = new MResult(outBytes,receiveLength);	
						}
						else
						{
							connectToResult = null;
						}	
					}else{
						LogUtils.debug( Tag, "无法写入输入流");
						
						FileIO.Debug_Write("Connect_Cant_Write"); 
					}
				}else{
					connectToResult=null;
				}
				}catch(Exception ex){
					LogUtils.debug(Tag, ex.ToString());
					connectToResult=null;
				}
				
				// The stream and client are closed on every path inside the callback, success or
				// failure, before the caller's callback runs.
				if(ntwStream!=null)
					ntwStream.Close();
				client.Close();

				client=null;
				Debug.Log(client==null);
				// The caller's callback runs while connectLock is still held, so it sees this
				// request's reply.
				if (result != null)
					result ();
				}
			}, null);
		}catch(Exception ex)
		{
			// Reached when resolving the host, parsing the IP or starting the connect throws. The
			// callback still runs, with a null reply.
			LogUtils.debug( Tag,ex.ToString());
			connectToResult=null;
			if (result != null)
				result ();
		}
	}
	#endregion
	/// <summary>
	/// Resolves a host name through DNS and returns the first address as text. On any failure it
	/// returns the exception message instead of an address.
	/// </summary>
	public static string domain2ip(string str)
	{
		string re = string.Empty;
		try
		{
			IPHostEntry hostinfo=Dns.GetHostEntry(str);
			IPAddress[] address = hostinfo.AddressList;  
			// Only the first entry of the address list is used, and an empty list throws into the
			// catch.
			re=address[0].ToString();  
		}
		catch (Exception exp)
		{
			re = exp.Message;  
		}
		
		return re;
	}
}
