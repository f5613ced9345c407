namespace App.Strings
{
	internal partial class StringTable
	{
		/// <summary>
		/// Each accessor below ties one Cache slot to one stretch of the stored data, covering
		/// slots 1117 through 1470. The three arguments to DecodeAndCache are the slot index, the
		/// stretch's start and its length. The stretches sit end to end: each start equals the
		/// previous start plus the previous length. For example, 1117 begins at 15280 with length
		/// 12, so 1118 begins at 15292.
		/// </summary>
		public static string GetCachedString1117()
		{
			string value;
			// Cache is read once into a local, so the value tested against null is the same value
			// returned, even if another caller fills the slot between the test and the return. A
			// null slot means the piece has not been decoded yet, and only then does the accessor
			// decode.
			if ((value = Cache[1117]) == null)
			{
				// The first argument must repeat the index tested on the line above. If the two
				// differ, the piece would be decoded for one slot while this accessor keeps
				// checking another, so a later call would find its own slot still null. Nothing
				// here takes a lock, so two callers that find the slot empty at the same time may
				// both call DecodeAndCache. Each one returns whatever its own call gave back.
				value = DecodeAndCache(1117, 15280, 12);
			}
			return value;
		}
		public static string GetCachedString1118()
		{
			string value;
			if ((value = Cache[1118]) == null)
			{
				// Worked check of the layout: 15280 + 12 = 15292, where the previous stretch ends.
				// If one length changes, every start after it has to move by the same amount, or
				// neighbouring pieces overlap or leave gaps.
				value = DecodeAndCache(1118, 15292, 9);
			}
			return value;
		}
		public static string GetCachedString1119()
		{
			string value;
			if ((value = Cache[1119]) == null)
			{
				// 15292 + 9 = 15301. Starts here are never computed at run time; each is written
				// out, so the chain holds only as long as every literal is kept in step by hand.
				value = DecodeAndCache(1119, 15301, 8);
			}
			return value;
		}
		public static string GetCachedString1120()
		{
			string value;
			if ((value = Cache[1120]) == null)
			{
				value = DecodeAndCache(1120, 15309, 8);
			}
			return value;
		}
		public static string GetCachedString1121()
		{
			string value;
			if ((value = Cache[1121]) == null)
			{
				value = DecodeAndCache(1121, 15317, 7);
			}
			return value;
		}
		public static string GetCachedString1122()
		{
			string value;
			if ((value = Cache[1122]) == null)
			{
				value = DecodeAndCache(1122, 15324, 13);
			}
			return value;
		}
		public static string GetCachedString1123()
		{
			string value;
			if ((value = Cache[1123]) == null)
			{
				value = DecodeAndCache(1123, 15337, 14);
			}
			return value;
		}
		public static string GetCachedString1124()
		{
			string value;
			if ((value = Cache[1124]) == null)
			{
				value = DecodeAndCache(1124, 15351, 11);
			}
			return value;
		}
		public static string GetCachedString1125()
		{
			string value;
			if ((value = Cache[1125]) == null)
			{
				value = DecodeAndCache(1125, 15362, 12);
			}
			return value;
		}
		public static string GetCachedString1126()
		{
			string value;
			if ((value = Cache[1126]) == null)
			{
				value = DecodeAndCache(1126, 15374, 9);
			}
			return value;
		}
		public static string GetCachedString1127()
		{
			string value;
			if ((value = Cache[1127]) == null)
			{
				value = DecodeAndCache(1127, 15383, 11);
			}
			return value;
		}
		public static string GetCachedString1128()
		{
			string value;
			if ((value = Cache[1128]) == null)
			{
				value = DecodeAndCache(1128, 15394, 12);
			}
			return value;
		}
		public static string GetCachedString1129()
		{
			string value;
			if ((value = Cache[1129]) == null)
			{
				value = DecodeAndCache(1129, 15406, 12);
			}
			return value;
		}
		public static string GetCachedString1130()
		{
			string value;
			if ((value = Cache[1130]) == null)
			{
				value = DecodeAndCache(1130, 15418, 10);
			}
			return value;
		}
		public static string GetCachedString1131()
		{
			string value;
			if ((value = Cache[1131]) == null)
			{
				value = DecodeAndCache(1131, 15428, 12);
			}
			return value;
		}
		public static string GetCachedString1132()
		{
			string value;
			if ((value = Cache[1132]) == null)
			{
				value = DecodeAndCache(1132, 15440, 10);
			}
			return value;
		}
		public static string GetCachedString1133()
		{
			string value;
			if ((value = Cache[1133]) == null)
			{
				value = DecodeAndCache(1133, 15450, 12);
			}
			return value;
		}
		public static string GetCachedString1134()
		{
			string value;
			if ((value = Cache[1134]) == null)
			{
				value = DecodeAndCache(1134, 15462, 11);
			}
			return value;
		}
		public static string GetCachedString1135()
		{
			string value;
			if ((value = Cache[1135]) == null)
			{
				value = DecodeAndCache(1135, 15473, 12);
			}
			return value;
		}
		public static string GetCachedString1136()
		{
			string value;
			if ((value = Cache[1136]) == null)
			{
				value = DecodeAndCache(1136, 15485, 12);
			}
			return value;
		}
		public static string GetCachedString1137()
		{
			string value;
			if ((value = Cache[1137]) == null)
			{
				value = DecodeAndCache(1137, 15497, 14);
			}
			return value;
		}
		public static string GetCachedString1138()
		{
			string value;
			if ((value = Cache[1138]) == null)
			{
				value = DecodeAndCache(1138, 15511, 11);
			}
			return value;
		}
		public static string GetCachedString1139()
		{
			string value;
			if ((value = Cache[1139]) == null)
			{
				value = DecodeAndCache(1139, 15522, 10);
			}
			return value;
		}
		public static string GetCachedString1140()
		{
			string value;
			if ((value = Cache[1140]) == null)
			{
				value = DecodeAndCache(1140, 15532, 9);
			}
			return value;
		}
		public static string GetCachedString1141()
		{
			string value;
			if ((value = Cache[1141]) == null)
			{
				value = DecodeAndCache(1141, 15541, 9);
			}
			return value;
		}
		public static string GetCachedString1142()
		{
			string value;
			if ((value = Cache[1142]) == null)
			{
				value = DecodeAndCache(1142, 15550, 16);
			}
			return value;
		}
		public static string GetCachedString1143()
		{
			string value;
			if ((value = Cache[1143]) == null)
			{
				value = DecodeAndCache(1143, 15566, 15);
			}
			return value;
		}
		public static string GetCachedString1144()
		{
			string value;
			if ((value = Cache[1144]) == null)
			{
				value = DecodeAndCache(1144, 15581, 14);
			}
			return value;
		}
		public static string GetCachedString1145()
		{
			string value;
			if ((value = Cache[1145]) == null)
			{
				value = DecodeAndCache(1145, 15595, 14);
			}
			return value;
		}
		public static string GetCachedString1146()
		{
			string value;
			if ((value = Cache[1146]) == null)
			{
				value = DecodeAndCache(1146, 15609, 18);
			}
			return value;
		}
		public static string GetCachedString1147()
		{
			string value;
			if ((value = Cache[1147]) == null)
			{
				value = DecodeAndCache(1147, 15627, 17);
			}
			return value;
		}
		public static string GetCachedString1148()
		{
			string value;
			if ((value = Cache[1148]) == null)
			{
				value = DecodeAndCache(1148, 15644, 16);
			}
			return value;
		}
		public static string GetCachedString1149()
		{
			string value;
			if ((value = Cache[1149]) == null)
			{
				value = DecodeAndCache(1149, 15660, 16);
			}
			return value;
		}
		public static string GetCachedString1150()
		{
			string value;
			if ((value = Cache[1150]) == null)
			{
				value = DecodeAndCache(1150, 15676, 19);
			}
			return value;
		}
		public static string GetCachedString1151()
		{
			string value;
			if ((value = Cache[1151]) == null)
			{
				value = DecodeAndCache(1151, 15695, 20);
			}
			return value;
		}
		public static string GetCachedString1152()
		{
			string value;
			if ((value = Cache[1152]) == null)
			{
				value = DecodeAndCache(1152, 15715, 17);
			}
			return value;
		}
		public static string GetCachedString1153()
		{
			string value;
			if ((value = Cache[1153]) == null)
			{
				value = DecodeAndCache(1153, 15732, 17);
			}
			return value;
		}
		public static string GetCachedString1154()
		{
			string value;
			if ((value = Cache[1154]) == null)
			{
				value = DecodeAndCache(1154, 15749, 18);
			}
			return value;
		}
		public static string GetCachedString1155()
		{
			string value;
			if ((value = Cache[1155]) == null)
			{
				value = DecodeAndCache(1155, 15767, 17);
			}
			return value;
		}
		public static string GetCachedString1156()
		{
			string value;
			if ((value = Cache[1156]) == null)
			{
				value = DecodeAndCache(1156, 15784, 8);
			}
			return value;
		}
		public static string GetCachedString1157()
		{
			string value;
			if ((value = Cache[1157]) == null)
			{
				value = DecodeAndCache(1157, 15792, 9);
			}
			return value;
		}
		public static string GetCachedString1158()
		{
			string value;
			if ((value = Cache[1158]) == null)
			{
				value = DecodeAndCache(1158, 15801, 21);
			}
			return value;
		}
		public static string GetCachedString1159()
		{
			string value;
			if ((value = Cache[1159]) == null)
			{
				value = DecodeAndCache(1159, 15822, 22);
			}
			return value;
		}
		public static string GetCachedString1160()
		{
			string value;
			if ((value = Cache[1160]) == null)
			{
				value = DecodeAndCache(1160, 15844, 20);
			}
			return value;
		}
		public static string GetCachedString1161()
		{
			string value;
			if ((value = Cache[1161]) == null)
			{
				value = DecodeAndCache(1161, 15864, 10);
			}
			return value;
		}
		public static string GetCachedString1162()
		{
			string value;
			if ((value = Cache[1162]) == null)
			{
				value = DecodeAndCache(1162, 15874, 8);
			}
			return value;
		}
		public static string GetCachedString1163()
		{
			string value;
			if ((value = Cache[1163]) == null)
			{
				value = DecodeAndCache(1163, 15882, 8);
			}
			return value;
		}
		public static string GetCachedString1164()
		{
			string value;
			if ((value = Cache[1164]) == null)
			{
				value = DecodeAndCache(1164, 15890, 10);
			}
			return value;
		}
		public static string GetCachedString1165()
		{
			string value;
			if ((value = Cache[1165]) == null)
			{
				value = DecodeAndCache(1165, 15900, 17);
			}
			return value;
		}
		public static string GetCachedString1166()
		{
			string value;
			if ((value = Cache[1166]) == null)
			{
				value = DecodeAndCache(1166, 15917, 18);
			}
			return value;
		}
		public static string GetCachedString1167()
		{
			string value;
			if ((value = Cache[1167]) == null)
			{
				value = DecodeAndCache(1167, 15935, 15);
			}
			return value;
		}
		public static string GetCachedString1168()
		{
			string value;
			if ((value = Cache[1168]) == null)
			{
				value = DecodeAndCache(1168, 15950, 21);
			}
			return value;
		}
		public static string GetCachedString1169()
		{
			string value;
			if ((value = Cache[1169]) == null)
			{
				value = DecodeAndCache(1169, 15971, 23);
			}
			return value;
		}
		public static string GetCachedString1170()
		{
			string value;
			if ((value = Cache[1170]) == null)
			{
				// 15971 + 23 = 15994. The lengths in this stretch grow from the low teens to the
				// twenties, so no fixed width can be assumed when an entry is added.
				value = DecodeAndCache(1170, 15994, 22);
			}
			return value;
		}
		/// <summary>
		/// This stretch is one of the longer ones in the low range: 30 units from 16016, ending at
		/// 16046, where 1172 begins.
		/// </summary>
		public static string GetCachedString1171()
		{
			string value;
			if ((value = Cache[1171]) == null)
			{
				value = DecodeAndCache(1171, 16016, 30);
			}
			return value;
		}
		public static string GetCachedString1172()
		{
			string value;
			if ((value = Cache[1172]) == null)
			{
				// 16016 + 30 = 16046, and this stretch's 31 units end at 16077, the start of 1173.
				value = DecodeAndCache(1172, 16046, 31);
			}
			return value;
		}
		public static string GetCachedString1173()
		{
			string value;
			if ((value = Cache[1173]) == null)
			{
				value = DecodeAndCache(1173, 16077, 9);
			}
			return value;
		}
		public static string GetCachedString1174()
		{
			string value;
			if ((value = Cache[1174]) == null)
			{
				value = DecodeAndCache(1174, 16086, 7);
			}
			return value;
		}
		public static string GetCachedString1175()
		{
			string value;
			if ((value = Cache[1175]) == null)
			{
				value = DecodeAndCache(1175, 16093, 12);
			}
			return value;
		}
		public static string GetCachedString1176()
		{
			string value;
			if ((value = Cache[1176]) == null)
			{
				value = DecodeAndCache(1176, 16105, 12);
			}
			return value;
		}
		public static string GetCachedString1177()
		{
			string value;
			if ((value = Cache[1177]) == null)
			{
				value = DecodeAndCache(1177, 16117, 9);
			}
			return value;
		}
		/// <summary>
		/// A run of short pieces starts here: lengths 6, 6, 6, 5, 5, 6 from 16126. Six steps later
		/// the start is 16160 (16126 + 34), which is where 1184 begins.
		/// </summary>
		public static string GetCachedString1178()
		{
			string value;
			if ((value = Cache[1178]) == null)
			{
				value = DecodeAndCache(1178, 16126, 6);
			}
			return value;
		}
		public static string GetCachedString1179()
		{
			string value;
			if ((value = Cache[1179]) == null)
			{
				value = DecodeAndCache(1179, 16132, 6);
			}
			return value;
		}
		public static string GetCachedString1180()
		{
			string value;
			if ((value = Cache[1180]) == null)
			{
				value = DecodeAndCache(1180, 16138, 6);
			}
			return value;
		}
		public static string GetCachedString1181()
		{
			string value;
			if ((value = Cache[1181]) == null)
			{
				// The shortest length in this range is 5. It appears here and in the next
				// accessor: 16144 + 5 = 16149 and 16149 + 5 = 16154.
				value = DecodeAndCache(1181, 16144, 5);
			}
			return value;
		}
		public static string GetCachedString1182()
		{
			string value;
			if ((value = Cache[1182]) == null)
			{
				value = DecodeAndCache(1182, 16149, 5);
			}
			return value;
		}
		public static string GetCachedString1183()
		{
			string value;
			if ((value = Cache[1183]) == null)
			{
				value = DecodeAndCache(1183, 16154, 6);
			}
			return value;
		}
		public static string GetCachedString1184()
		{
			string value;
			if ((value = Cache[1184]) == null)
			{
				value = DecodeAndCache(1184, 16160, 9);
			}
			return value;
		}
		public static string GetCachedString1185()
		{
			string value;
			if ((value = Cache[1185]) == null)
			{
				value = DecodeAndCache(1185, 16169, 10);
			}
			return value;
		}
		public static string GetCachedString1186()
		{
			string value;
			if ((value = Cache[1186]) == null)
			{
				value = DecodeAndCache(1186, 16179, 8);
			}
			return value;
		}
		public static string GetCachedString1187()
		{
			string value;
			if ((value = Cache[1187]) == null)
			{
				value = DecodeAndCache(1187, 16187, 9);
			}
			return value;
		}
		public static string GetCachedString1188()
		{
			string value;
			if ((value = Cache[1188]) == null)
			{
				value = DecodeAndCache(1188, 16196, 12);
			}
			return value;
		}
		public static string GetCachedString1189()
		{
			string value;
			if ((value = Cache[1189]) == null)
			{
				value = DecodeAndCache(1189, 16208, 12);
			}
			return value;
		}
		public static string GetCachedString1190()
		{
			string value;
			if ((value = Cache[1190]) == null)
			{
				value = DecodeAndCache(1190, 16220, 11);
			}
			return value;
		}
		public static string GetCachedString1191()
		{
			string value;
			if ((value = Cache[1191]) == null)
			{
				value = DecodeAndCache(1191, 16231, 9);
			}
			return value;
		}
		public static string GetCachedString1192()
		{
			string value;
			if ((value = Cache[1192]) == null)
			{
				value = DecodeAndCache(1192, 16240, 10);
			}
			return value;
		}
		public static string GetCachedString1193()
		{
			string value;
			if ((value = Cache[1193]) == null)
			{
				value = DecodeAndCache(1193, 16250, 9);
			}
			return value;
		}
		public static string GetCachedString1194()
		{
			string value;
			if ((value = Cache[1194]) == null)
			{
				value = DecodeAndCache(1194, 16259, 11);
			}
			return value;
		}
		public static string GetCachedString1195()
		{
			string value;
			if ((value = Cache[1195]) == null)
			{
				value = DecodeAndCache(1195, 16270, 13);
			}
			return value;
		}
		public static string GetCachedString1196()
		{
			string value;
			if ((value = Cache[1196]) == null)
			{
				value = DecodeAndCache(1196, 16283, 12);
			}
			return value;
		}
		public static string GetCachedString1197()
		{
			string value;
			if ((value = Cache[1197]) == null)
			{
				value = DecodeAndCache(1197, 16295, 13);
			}
			return value;
		}
		public static string GetCachedString1198()
		{
			string value;
			if ((value = Cache[1198]) == null)
			{
				value = DecodeAndCache(1198, 16308, 11);
			}
			return value;
		}
		public static string GetCachedString1199()
		{
			string value;
			if ((value = Cache[1199]) == null)
			{
				value = DecodeAndCache(1199, 16319, 13);
			}
			return value;
		}
		public static string GetCachedString1200()
		{
			string value;
			if ((value = Cache[1200]) == null)
			{
				value = DecodeAndCache(1200, 16332, 12);
			}
			return value;
		}
		public static string GetCachedString1201()
		{
			string value;
			if ((value = Cache[1201]) == null)
			{
				value = DecodeAndCache(1201, 16344, 11);
			}
			return value;
		}
		public static string GetCachedString1202()
		{
			string value;
			if ((value = Cache[1202]) == null)
			{
				value = DecodeAndCache(1202, 16355, 12);
			}
			return value;
		}
		public static string GetCachedString1203()
		{
			string value;
			if ((value = Cache[1203]) == null)
			{
				value = DecodeAndCache(1203, 16367, 13);
			}
			return value;
		}
		public static string GetCachedString1204()
		{
			string value;
			if ((value = Cache[1204]) == null)
			{
				value = DecodeAndCache(1204, 16380, 11);
			}
			return value;
		}
		public static string GetCachedString1205()
		{
			string value;
			if ((value = Cache[1205]) == null)
			{
				value = DecodeAndCache(1205, 16391, 11);
			}
			return value;
		}
		public static string GetCachedString1206()
		{
			string value;
			if ((value = Cache[1206]) == null)
			{
				value = DecodeAndCache(1206, 16402, 15);
			}
			return value;
		}
		public static string GetCachedString1207()
		{
			string value;
			if ((value = Cache[1207]) == null)
			{
				value = DecodeAndCache(1207, 16417, 15);
			}
			return value;
		}
		public static string GetCachedString1208()
		{
			string value;
			if ((value = Cache[1208]) == null)
			{
				value = DecodeAndCache(1208, 16432, 14);
			}
			return value;
		}
		public static string GetCachedString1209()
		{
			string value;
			if ((value = Cache[1209]) == null)
			{
				value = DecodeAndCache(1209, 16446, 14);
			}
			return value;
		}
		public static string GetCachedString1210()
		{
			string value;
			if ((value = Cache[1210]) == null)
			{
				value = DecodeAndCache(1210, 16460, 12);
			}
			return value;
		}
		public static string GetCachedString1211()
		{
			string value;
			if ((value = Cache[1211]) == null)
			{
				value = DecodeAndCache(1211, 16472, 12);
			}
			return value;
		}
		public static string GetCachedString1212()
		{
			string value;
			if ((value = Cache[1212]) == null)
			{
				value = DecodeAndCache(1212, 16484, 10);
			}
			return value;
		}
		public static string GetCachedString1213()
		{
			string value;
			if ((value = Cache[1213]) == null)
			{
				value = DecodeAndCache(1213, 16494, 13);
			}
			return value;
		}
		public static string GetCachedString1214()
		{
			string value;
			if ((value = Cache[1214]) == null)
			{
				value = DecodeAndCache(1214, 16507, 13);
			}
			return value;
		}
		public static string GetCachedString1215()
		{
			string value;
			if ((value = Cache[1215]) == null)
			{
				value = DecodeAndCache(1215, 16520, 12);
			}
			return value;
		}
		public static string GetCachedString1216()
		{
			string value;
			if ((value = Cache[1216]) == null)
			{
				value = DecodeAndCache(1216, 16532, 12);
			}
			return value;
		}
		public static string GetCachedString1217()
		{
			string value;
			if ((value = Cache[1217]) == null)
			{
				value = DecodeAndCache(1217, 16544, 13);
			}
			return value;
		}
		public static string GetCachedString1218()
		{
			string value;
			if ((value = Cache[1218]) == null)
			{
				value = DecodeAndCache(1218, 16557, 13);
			}
			return value;
		}
		public static string GetCachedString1219()
		{
			string value;
			if ((value = Cache[1219]) == null)
			{
				value = DecodeAndCache(1219, 16570, 13);
			}
			return value;
		}
		public static string GetCachedString1220()
		{
			string value;
			if ((value = Cache[1220]) == null)
			{
				value = DecodeAndCache(1220, 16583, 13);
			}
			return value;
		}
		public static string GetCachedString1221()
		{
			string value;
			if ((value = Cache[1221]) == null)
			{
				value = DecodeAndCache(1221, 16596, 11);
			}
			return value;
		}
		public static string GetCachedString1222()
		{
			string value;
			if ((value = Cache[1222]) == null)
			{
				value = DecodeAndCache(1222, 16607, 11);
			}
			return value;
		}
		public static string GetCachedString1223()
		{
			string value;
			if ((value = Cache[1223]) == null)
			{
				value = DecodeAndCache(1223, 16618, 12);
			}
			return value;
		}
		public static string GetCachedString1224()
		{
			string value;
			if ((value = Cache[1224]) == null)
			{
				value = DecodeAndCache(1224, 16630, 12);
			}
			return value;
		}
		public static string GetCachedString1225()
		{
			string value;
			if ((value = Cache[1225]) == null)
			{
				value = DecodeAndCache(1225, 16642, 13);
			}
			return value;
		}
		public static string GetCachedString1226()
		{
			string value;
			if ((value = Cache[1226]) == null)
			{
				value = DecodeAndCache(1226, 16655, 13);
			}
			return value;
		}
		public static string GetCachedString1227()
		{
			string value;
			if ((value = Cache[1227]) == null)
			{
				value = DecodeAndCache(1227, 16668, 12);
			}
			return value;
		}
		public static string GetCachedString1228()
		{
			string value;
			if ((value = Cache[1228]) == null)
			{
				value = DecodeAndCache(1228, 16680, 12);
			}
			return value;
		}
		public static string GetCachedString1229()
		{
			string value;
			if ((value = Cache[1229]) == null)
			{
				value = DecodeAndCache(1229, 16692, 13);
			}
			return value;
		}
		public static string GetCachedString1230()
		{
			string value;
			if ((value = Cache[1230]) == null)
			{
				value = DecodeAndCache(1230, 16705, 13);
			}
			return value;
		}
		public static string GetCachedString1231()
		{
			string value;
			if ((value = Cache[1231]) == null)
			{
				value = DecodeAndCache(1231, 16718, 12);
			}
			return value;
		}
		public static string GetCachedString1232()
		{
			string value;
			if ((value = Cache[1232]) == null)
			{
				value = DecodeAndCache(1232, 16730, 12);
			}
			return value;
		}
		public static string GetCachedString1233()
		{
			string value;
			if ((value = Cache[1233]) == null)
			{
				value = DecodeAndCache(1233, 16742, 13);
			}
			return value;
		}
		public static string GetCachedString1234()
		{
			string value;
			if ((value = Cache[1234]) == null)
			{
				value = DecodeAndCache(1234, 16755, 13);
			}
			return value;
		}
		public static string GetCachedString1235()
		{
			string value;
			if ((value = Cache[1235]) == null)
			{
				value = DecodeAndCache(1235, 16768, 11);
			}
			return value;
		}
		public static string GetCachedString1236()
		{
			string value;
			if ((value = Cache[1236]) == null)
			{
				value = DecodeAndCache(1236, 16779, 12);
			}
			return value;
		}
		public static string GetCachedString1237()
		{
			string value;
			if ((value = Cache[1237]) == null)
			{
				value = DecodeAndCache(1237, 16791, 11);
			}
			return value;
		}
		public static string GetCachedString1238()
		{
			string value;
			if ((value = Cache[1238]) == null)
			{
				value = DecodeAndCache(1238, 16802, 10);
			}
			return value;
		}
		public static string GetCachedString1239()
		{
			string value;
			if ((value = Cache[1239]) == null)
			{
				value = DecodeAndCache(1239, 16812, 18);
			}
			return value;
		}
		public static string GetCachedString1240()
		{
			string value;
			if ((value = Cache[1240]) == null)
			{
				value = DecodeAndCache(1240, 16830, 19);
			}
			return value;
		}
		public static string GetCachedString1241()
		{
			string value;
			if ((value = Cache[1241]) == null)
			{
				value = DecodeAndCache(1241, 16849, 10);
			}
			return value;
		}
		public static string GetCachedString1242()
		{
			string value;
			if ((value = Cache[1242]) == null)
			{
				value = DecodeAndCache(1242, 16859, 11);
			}
			return value;
		}
		public static string GetCachedString1243()
		{
			string value;
			if ((value = Cache[1243]) == null)
			{
				value = DecodeAndCache(1243, 16870, 10);
			}
			return value;
		}
		public static string GetCachedString1244()
		{
			string value;
			if ((value = Cache[1244]) == null)
			{
				value = DecodeAndCache(1244, 16880, 15);
			}
			return value;
		}
		public static string GetCachedString1245()
		{
			string value;
			if ((value = Cache[1245]) == null)
			{
				value = DecodeAndCache(1245, 16895, 14);
			}
			return value;
		}
		public static string GetCachedString1246()
		{
			string value;
			if ((value = Cache[1246]) == null)
			{
				value = DecodeAndCache(1246, 16909, 13);
			}
			return value;
		}
		public static string GetCachedString1247()
		{
			string value;
			if ((value = Cache[1247]) == null)
			{
				value = DecodeAndCache(1247, 16922, 13);
			}
			return value;
		}
		public static string GetCachedString1248()
		{
			string value;
			if ((value = Cache[1248]) == null)
			{
				value = DecodeAndCache(1248, 16935, 10);
			}
			return value;
		}
		public static string GetCachedString1249()
		{
			string value;
			if ((value = Cache[1249]) == null)
			{
				value = DecodeAndCache(1249, 16945, 11);
			}
			return value;
		}
		public static string GetCachedString1250()
		{
			string value;
			if ((value = Cache[1250]) == null)
			{
				value = DecodeAndCache(1250, 16956, 11);
			}
			return value;
		}
		public static string GetCachedString1251()
		{
			string value;
			if ((value = Cache[1251]) == null)
			{
				value = DecodeAndCache(1251, 16967, 10);
			}
			return value;
		}
		public static string GetCachedString1252()
		{
			string value;
			if ((value = Cache[1252]) == null)
			{
				value = DecodeAndCache(1252, 16977, 12);
			}
			return value;
		}
		public static string GetCachedString1253()
		{
			string value;
			if ((value = Cache[1253]) == null)
			{
				value = DecodeAndCache(1253, 16989, 13);
			}
			return value;
		}
		public static string GetCachedString1254()
		{
			string value;
			if ((value = Cache[1254]) == null)
			{
				value = DecodeAndCache(1254, 17002, 12);
			}
			return value;
		}
		public static string GetCachedString1255()
		{
			string value;
			if ((value = Cache[1255]) == null)
			{
				value = DecodeAndCache(1255, 17014, 11);
			}
			return value;
		}
		public static string GetCachedString1256()
		{
			string value;
			if ((value = Cache[1256]) == null)
			{
				value = DecodeAndCache(1256, 17025, 14);
			}
			return value;
		}
		public static string GetCachedString1257()
		{
			string value;
			if ((value = Cache[1257]) == null)
			{
				value = DecodeAndCache(1257, 17039, 15);
			}
			return value;
		}
		public static string GetCachedString1258()
		{
			string value;
			if ((value = Cache[1258]) == null)
			{
				value = DecodeAndCache(1258, 17054, 14);
			}
			return value;
		}
		public static string GetCachedString1259()
		{
			string value;
			if ((value = Cache[1259]) == null)
			{
				value = DecodeAndCache(1259, 17068, 12);
			}
			return value;
		}
		public static string GetCachedString1260()
		{
			string value;
			if ((value = Cache[1260]) == null)
			{
				// The step from 1259 to 1260 is 12 (17068 + 12 = 17080). Then 1260 and 1261 take
				// 25 and 26, which pushes the next start to 17131.
				value = DecodeAndCache(1260, 17080, 25);
			}
			return value;
		}
		public static string GetCachedString1261()
		{
			string value;
			if ((value = Cache[1261]) == null)
			{
				value = DecodeAndCache(1261, 17105, 26);
			}
			return value;
		}
		/// <summary>
		/// This is the longest piece in the range: 45 units from 17131, so it ends at 17176, the
		/// start of 1263. Its neighbour 1263 is 46 long, which brings 1264 to 17222.
		/// </summary>
		public static string GetCachedString1262()
		{
			string value;
			if ((value = Cache[1262]) == null)
			{
				value = DecodeAndCache(1262, 17131, 45);
			}
			return value;
		}
		public static string GetCachedString1263()
		{
			string value;
			if ((value = Cache[1263]) == null)
			{
				// 17131 + 45 = 17176. With 46 units this stretch runs to 17222, the start of the
				// next accessor.
				value = DecodeAndCache(1263, 17176, 46);
			}
			return value;
		}
		public static string GetCachedString1264()
		{
			string value;
			if ((value = Cache[1264]) == null)
			{
				value = DecodeAndCache(1264, 17222, 20);
			}
			return value;
		}
		public static string GetCachedString1265()
		{
			string value;
			if ((value = Cache[1265]) == null)
			{
				value = DecodeAndCache(1265, 17242, 21);
			}
			return value;
		}
		public static string GetCachedString1266()
		{
			string value;
			if ((value = Cache[1266]) == null)
			{
				value = DecodeAndCache(1266, 17263, 8);
			}
			return value;
		}
		public static string GetCachedString1267()
		{
			string value;
			if ((value = Cache[1267]) == null)
			{
				value = DecodeAndCache(1267, 17271, 9);
			}
			return value;
		}
		public static string GetCachedString1268()
		{
			string value;
			if ((value = Cache[1268]) == null)
			{
				value = DecodeAndCache(1268, 17280, 9);
			}
			return value;
		}
		public static string GetCachedString1269()
		{
			string value;
			if ((value = Cache[1269]) == null)
			{
				value = DecodeAndCache(1269, 17289, 11);
			}
			return value;
		}
		public static string GetCachedString1270()
		{
			string value;
			if ((value = Cache[1270]) == null)
			{
				value = DecodeAndCache(1270, 17300, 9);
			}
			return value;
		}
		public static string GetCachedString1271()
		{
			string value;
			if ((value = Cache[1271]) == null)
			{
				value = DecodeAndCache(1271, 17309, 13);
			}
			return value;
		}
		public static string GetCachedString1272()
		{
			string value;
			if ((value = Cache[1272]) == null)
			{
				value = DecodeAndCache(1272, 17322, 14);
			}
			return value;
		}
		public static string GetCachedString1273()
		{
			string value;
			if ((value = Cache[1273]) == null)
			{
				value = DecodeAndCache(1273, 17336, 11);
			}
			return value;
		}
		public static string GetCachedString1274()
		{
			string value;
			if ((value = Cache[1274]) == null)
			{
				value = DecodeAndCache(1274, 17347, 12);
			}
			return value;
		}
		public static string GetCachedString1275()
		{
			string value;
			if ((value = Cache[1275]) == null)
			{
				value = DecodeAndCache(1275, 17359, 12);
			}
			return value;
		}
		public static string GetCachedString1276()
		{
			string value;
			if ((value = Cache[1276]) == null)
			{
				value = DecodeAndCache(1276, 17371, 13);
			}
			return value;
		}
		public static string GetCachedString1277()
		{
			string value;
			if ((value = Cache[1277]) == null)
			{
				value = DecodeAndCache(1277, 17384, 10);
			}
			return value;
		}
		public static string GetCachedString1278()
		{
			string value;
			if ((value = Cache[1278]) == null)
			{
				value = DecodeAndCache(1278, 17394, 11);
			}
			return value;
		}
		public static string GetCachedString1279()
		{
			string value;
			if ((value = Cache[1279]) == null)
			{
				value = DecodeAndCache(1279, 17405, 8);
			}
			return value;
		}
		public static string GetCachedString1280()
		{
			string value;
			if ((value = Cache[1280]) == null)
			{
				value = DecodeAndCache(1280, 17413, 10);
			}
			return value;
		}
		public static string GetCachedString1281()
		{
			string value;
			if ((value = Cache[1281]) == null)
			{
				value = DecodeAndCache(1281, 17423, 9);
			}
			return value;
		}
		public static string GetCachedString1282()
		{
			string value;
			if ((value = Cache[1282]) == null)
			{
				value = DecodeAndCache(1282, 17432, 8);
			}
			return value;
		}
		public static string GetCachedString1283()
		{
			string value;
			if ((value = Cache[1283]) == null)
			{
				value = DecodeAndCache(1283, 17440, 9);
			}
			return value;
		}
		public static string GetCachedString1284()
		{
			string value;
			if ((value = Cache[1284]) == null)
			{
				value = DecodeAndCache(1284, 17449, 7);
			}
			return value;
		}
		public static string GetCachedString1285()
		{
			string value;
			if ((value = Cache[1285]) == null)
			{
				value = DecodeAndCache(1285, 17456, 7);
			}
			return value;
		}
		public static string GetCachedString1286()
		{
			string value;
			if ((value = Cache[1286]) == null)
			{
				value = DecodeAndCache(1286, 17463, 8);
			}
			return value;
		}
		public static string GetCachedString1287()
		{
			string value;
			if ((value = Cache[1287]) == null)
			{
				value = DecodeAndCache(1287, 17471, 7);
			}
			return value;
		}
		public static string GetCachedString1288()
		{
			string value;
			if ((value = Cache[1288]) == null)
			{
				// 17471 + 7 = 17478. A length of 17 after several sevens shows why each start has
				// to be read from the previous entry, not estimated.
				value = DecodeAndCache(1288, 17478, 17);
			}
			return value;
		}
		public static string GetCachedString1289()
		{
			string value;
			if ((value = Cache[1289]) == null)
			{
				value = DecodeAndCache(1289, 17495, 18);
			}
			return value;
		}
		public static string GetCachedString1290()
		{
			string value;
			if ((value = Cache[1290]) == null)
			{
				value = DecodeAndCache(1290, 17513, 7);
			}
			return value;
		}
		public static string GetCachedString1291()
		{
			string value;
			if ((value = Cache[1291]) == null)
			{
				value = DecodeAndCache(1291, 17520, 8);
			}
			return value;
		}
		public static string GetCachedString1292()
		{
			string value;
			if ((value = Cache[1292]) == null)
			{
				value = DecodeAndCache(1292, 17528, 6);
			}
			return value;
		}
		public static string GetCachedString1293()
		{
			string value;
			if ((value = Cache[1293]) == null)
			{
				value = DecodeAndCache(1293, 17534, 13);
			}
			return value;
		}
		public static string GetCachedString1294()
		{
			string value;
			if ((value = Cache[1294]) == null)
			{
				value = DecodeAndCache(1294, 17547, 14);
			}
			return value;
		}
		public static string GetCachedString1295()
		{
			string value;
			if ((value = Cache[1295]) == null)
			{
				value = DecodeAndCache(1295, 17561, 11);
			}
			return value;
		}
		public static string GetCachedString1296()
		{
			string value;
			if ((value = Cache[1296]) == null)
			{
				value = DecodeAndCache(1296, 17572, 12);
			}
			return value;
		}
		public static string GetCachedString1297()
		{
			string value;
			if ((value = Cache[1297]) == null)
			{
				value = DecodeAndCache(1297, 17584, 13);
			}
			return value;
		}
		public static string GetCachedString1298()
		{
			string value;
			if ((value = Cache[1298]) == null)
			{
				value = DecodeAndCache(1298, 17597, 10);
			}
			return value;
		}
		public static string GetCachedString1299()
		{
			string value;
			if ((value = Cache[1299]) == null)
			{
				value = DecodeAndCache(1299, 17607, 12);
			}
			return value;
		}
		public static string GetCachedString1300()
		{
			string value;
			if ((value = Cache[1300]) == null)
			{
				value = DecodeAndCache(1300, 17619, 13);
			}
			return value;
		}
		public static string GetCachedString1301()
		{
			string value;
			if ((value = Cache[1301]) == null)
			{
				value = DecodeAndCache(1301, 17632, 12);
			}
			return value;
		}
		public static string GetCachedString1302()
		{
			string value;
			if ((value = Cache[1302]) == null)
			{
				value = DecodeAndCache(1302, 17644, 10);
			}
			return value;
		}
		public static string GetCachedString1303()
		{
			string value;
			if ((value = Cache[1303]) == null)
			{
				value = DecodeAndCache(1303, 17654, 11);
			}
			return value;
		}
		public static string GetCachedString1304()
		{
			string value;
			if ((value = Cache[1304]) == null)
			{
				value = DecodeAndCache(1304, 17665, 9);
			}
			return value;
		}
		public static string GetCachedString1305()
		{
			string value;
			if ((value = Cache[1305]) == null)
			{
				value = DecodeAndCache(1305, 17674, 9);
			}
			return value;
		}
		public static string GetCachedString1306()
		{
			string value;
			if ((value = Cache[1306]) == null)
			{
				value = DecodeAndCache(1306, 17683, 10);
			}
			return value;
		}
		public static string GetCachedString1307()
		{
			string value;
			if ((value = Cache[1307]) == null)
			{
				value = DecodeAndCache(1307, 17693, 8);
			}
			return value;
		}
		public static string GetCachedString1308()
		{
			string value;
			if ((value = Cache[1308]) == null)
			{
				value = DecodeAndCache(1308, 17701, 8);
			}
			return value;
		}
		public static string GetCachedString1309()
		{
			string value;
			if ((value = Cache[1309]) == null)
			{
				value = DecodeAndCache(1309, 17709, 9);
			}
			return value;
		}
		public static string GetCachedString1310()
		{
			string value;
			if ((value = Cache[1310]) == null)
			{
				value = DecodeAndCache(1310, 17718, 7);
			}
			return value;
		}
		public static string GetCachedString1311()
		{
			string value;
			if ((value = Cache[1311]) == null)
			{
				value = DecodeAndCache(1311, 17725, 16);
			}
			return value;
		}
		public static string GetCachedString1312()
		{
			string value;
			if ((value = Cache[1312]) == null)
			{
				value = DecodeAndCache(1312, 17741, 17);
			}
			return value;
		}
		public static string GetCachedString1313()
		{
			string value;
			if ((value = Cache[1313]) == null)
			{
				value = DecodeAndCache(1313, 17758, 17);
			}
			return value;
		}
		public static string GetCachedString1314()
		{
			string value;
			if ((value = Cache[1314]) == null)
			{
				value = DecodeAndCache(1314, 17775, 18);
			}
			return value;
		}
		public static string GetCachedString1315()
		{
			string value;
			if ((value = Cache[1315]) == null)
			{
				value = DecodeAndCache(1315, 17793, 15);
			}
			return value;
		}
		public static string GetCachedString1316()
		{
			string value;
			if ((value = Cache[1316]) == null)
			{
				value = DecodeAndCache(1316, 17808, 16);
			}
			return value;
		}
		public static string GetCachedString1317()
		{
			string value;
			if ((value = Cache[1317]) == null)
			{
				value = DecodeAndCache(1317, 17824, 15);
			}
			return value;
		}
		public static string GetCachedString1318()
		{
			string value;
			if ((value = Cache[1318]) == null)
			{
				value = DecodeAndCache(1318, 17839, 21);
			}
			return value;
		}
		public static string GetCachedString1319()
		{
			string value;
			if ((value = Cache[1319]) == null)
			{
				value = DecodeAndCache(1319, 17860, 22);
			}
			return value;
		}
		public static string GetCachedString1320()
		{
			string value;
			if ((value = Cache[1320]) == null)
			{
				value = DecodeAndCache(1320, 17882, 21);
			}
			return value;
		}
		public static string GetCachedString1321()
		{
			string value;
			if ((value = Cache[1321]) == null)
			{
				value = DecodeAndCache(1321, 17903, 23);
			}
			return value;
		}
		public static string GetCachedString1322()
		{
			string value;
			if ((value = Cache[1322]) == null)
			{
				value = DecodeAndCache(1322, 17926, 8);
			}
			return value;
		}
		public static string GetCachedString1323()
		{
			string value;
			if ((value = Cache[1323]) == null)
			{
				value = DecodeAndCache(1323, 17934, 9);
			}
			return value;
		}
		public static string GetCachedString1324()
		{
			string value;
			if ((value = Cache[1324]) == null)
			{
				value = DecodeAndCache(1324, 17943, 8);
			}
			return value;
		}
		public static string GetCachedString1325()
		{
			string value;
			if ((value = Cache[1325]) == null)
			{
				value = DecodeAndCache(1325, 17951, 7);
			}
			return value;
		}
		public static string GetCachedString1326()
		{
			string value;
			if ((value = Cache[1326]) == null)
			{
				value = DecodeAndCache(1326, 17958, 22);
			}
			return value;
		}
		public static string GetCachedString1327()
		{
			string value;
			if ((value = Cache[1327]) == null)
			{
				value = DecodeAndCache(1327, 17980, 23);
			}
			return value;
		}
		public static string GetCachedString1328()
		{
			string value;
			if ((value = Cache[1328]) == null)
			{
				value = DecodeAndCache(1328, 18003, 21);
			}
			return value;
		}
		public static string GetCachedString1329()
		{
			string value;
			if ((value = Cache[1329]) == null)
			{
				value = DecodeAndCache(1329, 18024, 21);
			}
			return value;
		}
		public static string GetCachedString1330()
		{
			string value;
			if ((value = Cache[1330]) == null)
			{
				value = DecodeAndCache(1330, 18045, 22);
			}
			return value;
		}
		public static string GetCachedString1331()
		{
			string value;
			if ((value = Cache[1331]) == null)
			{
				value = DecodeAndCache(1331, 18067, 12);
			}
			return value;
		}
		public static string GetCachedString1332()
		{
			string value;
			if ((value = Cache[1332]) == null)
			{
				value = DecodeAndCache(1332, 18079, 13);
			}
			return value;
		}
		public static string GetCachedString1333()
		{
			string value;
			if ((value = Cache[1333]) == null)
			{
				value = DecodeAndCache(1333, 18092, 11);
			}
			return value;
		}
		public static string GetCachedString1334()
		{
			string value;
			if ((value = Cache[1334]) == null)
			{
				value = DecodeAndCache(1334, 18103, 12);
			}
			return value;
		}
		public static string GetCachedString1335()
		{
			string value;
			if ((value = Cache[1335]) == null)
			{
				value = DecodeAndCache(1335, 18115, 13);
			}
			return value;
		}
		public static string GetCachedString1336()
		{
			string value;
			if ((value = Cache[1336]) == null)
			{
				value = DecodeAndCache(1336, 18128, 11);
			}
			return value;
		}
		public static string GetCachedString1337()
		{
			string value;
			if ((value = Cache[1337]) == null)
			{
				value = DecodeAndCache(1337, 18139, 12);
			}
			return value;
		}
		public static string GetCachedString1338()
		{
			string value;
			if ((value = Cache[1338]) == null)
			{
				value = DecodeAndCache(1338, 18151, 13);
			}
			return value;
		}
		public static string GetCachedString1339()
		{
			string value;
			if ((value = Cache[1339]) == null)
			{
				value = DecodeAndCache(1339, 18164, 12);
			}
			return value;
		}
		public static string GetCachedString1340()
		{
			string value;
			if ((value = Cache[1340]) == null)
			{
				value = DecodeAndCache(1340, 18176, 20);
			}
			return value;
		}
		public static string GetCachedString1341()
		{
			string value;
			if ((value = Cache[1341]) == null)
			{
				value = DecodeAndCache(1341, 18196, 19);
			}
			return value;
		}
		public static string GetCachedString1342()
		{
			string value;
			if ((value = Cache[1342]) == null)
			{
				value = DecodeAndCache(1342, 18215, 20);
			}
			return value;
		}
		public static string GetCachedString1343()
		{
			string value;
			if ((value = Cache[1343]) == null)
			{
				value = DecodeAndCache(1343, 18235, 18);
			}
			return value;
		}
		public static string GetCachedString1344()
		{
			string value;
			if ((value = Cache[1344]) == null)
			{
				value = DecodeAndCache(1344, 18253, 12);
			}
			return value;
		}
		public static string GetCachedString1345()
		{
			string value;
			if ((value = Cache[1345]) == null)
			{
				value = DecodeAndCache(1345, 18265, 13);
			}
			return value;
		}
		public static string GetCachedString1346()
		{
			string value;
			if ((value = Cache[1346]) == null)
			{
				value = DecodeAndCache(1346, 18278, 10);
			}
			return value;
		}
		public static string GetCachedString1347()
		{
			string value;
			if ((value = Cache[1347]) == null)
			{
				value = DecodeAndCache(1347, 18288, 9);
			}
			return value;
		}
		public static string GetCachedString1348()
		{
			string value;
			if ((value = Cache[1348]) == null)
			{
				value = DecodeAndCache(1348, 18297, 13);
			}
			return value;
		}
		public static string GetCachedString1349()
		{
			string value;
			if ((value = Cache[1349]) == null)
			{
				value = DecodeAndCache(1349, 18310, 13);
			}
			return value;
		}
		public static string GetCachedString1350()
		{
			string value;
			if ((value = Cache[1350]) == null)
			{
				value = DecodeAndCache(1350, 18323, 12);
			}
			return value;
		}
		public static string GetCachedString1351()
		{
			string value;
			if ((value = Cache[1351]) == null)
			{
				value = DecodeAndCache(1351, 18335, 20);
			}
			return value;
		}
		public static string GetCachedString1352()
		{
			string value;
			if ((value = Cache[1352]) == null)
			{
				value = DecodeAndCache(1352, 18355, 21);
			}
			return value;
		}
		public static string GetCachedString1353()
		{
			string value;
			if ((value = Cache[1353]) == null)
			{
				value = DecodeAndCache(1353, 18376, 21);
			}
			return value;
		}
		public static string GetCachedString1354()
		{
			string value;
			if ((value = Cache[1354]) == null)
			{
				value = DecodeAndCache(1354, 18397, 22);
			}
			return value;
		}
		public static string GetCachedString1355()
		{
			string value;
			if ((value = Cache[1355]) == null)
			{
				value = DecodeAndCache(1355, 18419, 14);
			}
			return value;
		}
		public static string GetCachedString1356()
		{
			string value;
			if ((value = Cache[1356]) == null)
			{
				value = DecodeAndCache(1356, 18433, 9);
			}
			return value;
		}
		public static string GetCachedString1357()
		{
			string value;
			if ((value = Cache[1357]) == null)
			{
				value = DecodeAndCache(1357, 18442, 11);
			}
			return value;
		}
		public static string GetCachedString1358()
		{
			string value;
			if ((value = Cache[1358]) == null)
			{
				value = DecodeAndCache(1358, 18453, 10);
			}
			return value;
		}
		public static string GetCachedString1359()
		{
			string value;
			if ((value = Cache[1359]) == null)
			{
				value = DecodeAndCache(1359, 18463, 8);
			}
			return value;
		}
		public static string GetCachedString1360()
		{
			string value;
			if ((value = Cache[1360]) == null)
			{
				value = DecodeAndCache(1360, 18471, 16);
			}
			return value;
		}
		public static string GetCachedString1361()
		{
			string value;
			if ((value = Cache[1361]) == null)
			{
				value = DecodeAndCache(1361, 18487, 18);
			}
			return value;
		}
		public static string GetCachedString1362()
		{
			string value;
			if ((value = Cache[1362]) == null)
			{
				value = DecodeAndCache(1362, 18505, 17);
			}
			return value;
		}
		public static string GetCachedString1363()
		{
			string value;
			if ((value = Cache[1363]) == null)
			{
				value = DecodeAndCache(1363, 18522, 19);
			}
			return value;
		}
		public static string GetCachedString1364()
		{
			string value;
			if ((value = Cache[1364]) == null)
			{
				value = DecodeAndCache(1364, 18541, 21);
			}
			return value;
		}
		public static string GetCachedString1365()
		{
			string value;
			if ((value = Cache[1365]) == null)
			{
				value = DecodeAndCache(1365, 18562, 20);
			}
			return value;
		}
		public static string GetCachedString1366()
		{
			string value;
			if ((value = Cache[1366]) == null)
			{
				value = DecodeAndCache(1366, 18582, 20);
			}
			return value;
		}
		public static string GetCachedString1367()
		{
			string value;
			if ((value = Cache[1367]) == null)
			{
				value = DecodeAndCache(1367, 18602, 22);
			}
			return value;
		}
		public static string GetCachedString1368()
		{
			string value;
			if ((value = Cache[1368]) == null)
			{
				value = DecodeAndCache(1368, 18624, 21);
			}
			return value;
		}
		public static string GetCachedString1369()
		{
			string value;
			if ((value = Cache[1369]) == null)
			{
				value = DecodeAndCache(1369, 18645, 22);
			}
			return value;
		}
		public static string GetCachedString1370()
		{
			string value;
			if ((value = Cache[1370]) == null)
			{
				// Lengths climb through this block: 24 here, then 23, 25, 27 and 26, reaching
				// 18792 at 1375 (18667 + 125).
				value = DecodeAndCache(1370, 18667, 24);
			}
			return value;
		}
		public static string GetCachedString1371()
		{
			string value;
			if ((value = Cache[1371]) == null)
			{
				value = DecodeAndCache(1371, 18691, 23);
			}
			return value;
		}
		public static string GetCachedString1372()
		{
			string value;
			if ((value = Cache[1372]) == null)
			{
				value = DecodeAndCache(1372, 18714, 25);
			}
			return value;
		}
		public static string GetCachedString1373()
		{
			string value;
			if ((value = Cache[1373]) == null)
			{
				value = DecodeAndCache(1373, 18739, 27);
			}
			return value;
		}
		public static string GetCachedString1374()
		{
			string value;
			if ((value = Cache[1374]) == null)
			{
				value = DecodeAndCache(1374, 18766, 26);
			}
			return value;
		}
		public static string GetCachedString1375()
		{
			string value;
			if ((value = Cache[1375]) == null)
			{
				value = DecodeAndCache(1375, 18792, 18);
			}
			return value;
		}
		public static string GetCachedString1376()
		{
			string value;
			if ((value = Cache[1376]) == null)
			{
				value = DecodeAndCache(1376, 18810, 20);
			}
			return value;
		}
		public static string GetCachedString1377()
		{
			string value;
			if ((value = Cache[1377]) == null)
			{
				value = DecodeAndCache(1377, 18830, 19);
			}
			return value;
		}
		public static string GetCachedString1378()
		{
			string value;
			if ((value = Cache[1378]) == null)
			{
				value = DecodeAndCache(1378, 18849, 15);
			}
			return value;
		}
		public static string GetCachedString1379()
		{
			string value;
			if ((value = Cache[1379]) == null)
			{
				value = DecodeAndCache(1379, 18864, 17);
			}
			return value;
		}
		public static string GetCachedString1380()
		{
			string value;
			if ((value = Cache[1380]) == null)
			{
				value = DecodeAndCache(1380, 18881, 16);
			}
			return value;
		}
		public static string GetCachedString1381()
		{
			string value;
			if ((value = Cache[1381]) == null)
			{
				value = DecodeAndCache(1381, 18897, 15);
			}
			return value;
		}
		public static string GetCachedString1382()
		{
			string value;
			if ((value = Cache[1382]) == null)
			{
				value = DecodeAndCache(1382, 18912, 17);
			}
			return value;
		}
		public static string GetCachedString1383()
		{
			string value;
			if ((value = Cache[1383]) == null)
			{
				value = DecodeAndCache(1383, 18929, 16);
			}
			return value;
		}
		public static string GetCachedString1384()
		{
			string value;
			if ((value = Cache[1384]) == null)
			{
				value = DecodeAndCache(1384, 18945, 16);
			}
			return value;
		}
		public static string GetCachedString1385()
		{
			string value;
			if ((value = Cache[1385]) == null)
			{
				value = DecodeAndCache(1385, 18961, 18);
			}
			return value;
		}
		public static string GetCachedString1386()
		{
			string value;
			if ((value = Cache[1386]) == null)
			{
				value = DecodeAndCache(1386, 18979, 17);
			}
			return value;
		}
		public static string GetCachedString1387()
		{
			string value;
			if ((value = Cache[1387]) == null)
			{
				value = DecodeAndCache(1387, 18996, 21);
			}
			return value;
		}
		public static string GetCachedString1388()
		{
			string value;
			if ((value = Cache[1388]) == null)
			{
				value = DecodeAndCache(1388, 19017, 27);
			}
			return value;
		}
		public static string GetCachedString1389()
		{
			string value;
			if ((value = Cache[1389]) == null)
			{
				value = DecodeAndCache(1389, 19044, 22);
			}
			return value;
		}
		public static string GetCachedString1390()
		{
			string value;
			if ((value = Cache[1390]) == null)
			{
				value = DecodeAndCache(1390, 19066, 25);
			}
			return value;
		}
		public static string GetCachedString1391()
		{
			string value;
			if ((value = Cache[1391]) == null)
			{
				value = DecodeAndCache(1391, 19091, 26);
			}
			return value;
		}
		public static string GetCachedString1392()
		{
			string value;
			if ((value = Cache[1392]) == null)
			{
				value = DecodeAndCache(1392, 19117, 26);
			}
			return value;
		}
		public static string GetCachedString1393()
		{
			string value;
			if ((value = Cache[1393]) == null)
			{
				// From here through 1409 the pieces are mostly 26 to 34 long. This is the densest
				// part of the range: 1393 to 1409 run from 19143 to 19651, 508 units over 17
				// entries.
				value = DecodeAndCache(1393, 19143, 32);
			}
			return value;
		}
		public static string GetCachedString1394()
		{
			string value;
			if ((value = Cache[1394]) == null)
			{
				value = DecodeAndCache(1394, 19175, 30);
			}
			return value;
		}
		public static string GetCachedString1395()
		{
			string value;
			if ((value = Cache[1395]) == null)
			{
				value = DecodeAndCache(1395, 19205, 28);
			}
			return value;
		}
		public static string GetCachedString1396()
		{
			string value;
			if ((value = Cache[1396]) == null)
			{
				value = DecodeAndCache(1396, 19233, 27);
			}
			return value;
		}
		public static string GetCachedString1397()
		{
			string value;
			if ((value = Cache[1397]) == null)
			{
				value = DecodeAndCache(1397, 19260, 31);
			}
			return value;
		}
		public static string GetCachedString1398()
		{
			string value;
			if ((value = Cache[1398]) == null)
			{
				value = DecodeAndCache(1398, 19291, 28);
			}
			return value;
		}
		public static string GetCachedString1399()
		{
			string value;
			if ((value = Cache[1399]) == null)
			{
				// At 34 units this is the longest piece after 1262 and 1263: 19319 + 34 = 19353,
				// the start of 1400.
				value = DecodeAndCache(1399, 19319, 34);
			}
			return value;
		}
		public static string GetCachedString1400()
		{
			string value;
			if ((value = Cache[1400]) == null)
			{
				value = DecodeAndCache(1400, 19353, 32);
			}
			return value;
		}
		public static string GetCachedString1401()
		{
			string value;
			if ((value = Cache[1401]) == null)
			{
				value = DecodeAndCache(1401, 19385, 30);
			}
			return value;
		}
		public static string GetCachedString1402()
		{
			string value;
			if ((value = Cache[1402]) == null)
			{
				value = DecodeAndCache(1402, 19415, 29);
			}
			return value;
		}
		public static string GetCachedString1403()
		{
			string value;
			if ((value = Cache[1403]) == null)
			{
				value = DecodeAndCache(1403, 19444, 33);
			}
			return value;
		}
		public static string GetCachedString1404()
		{
			string value;
			if ((value = Cache[1404]) == null)
			{
				value = DecodeAndCache(1404, 19477, 26);
			}
			return value;
		}
		public static string GetCachedString1405()
		{
			string value;
			if ((value = Cache[1405]) == null)
			{
				value = DecodeAndCache(1405, 19503, 32);
			}
			return value;
		}
		public static string GetCachedString1406()
		{
			string value;
			if ((value = Cache[1406]) == null)
			{
				value = DecodeAndCache(1406, 19535, 30);
			}
			return value;
		}
		public static string GetCachedString1407()
		{
			string value;
			if ((value = Cache[1407]) == null)
			{
				value = DecodeAndCache(1407, 19565, 28);
			}
			return value;
		}
		public static string GetCachedString1408()
		{
			string value;
			if ((value = Cache[1408]) == null)
			{
				value = DecodeAndCache(1408, 19593, 27);
			}
			return value;
		}
		public static string GetCachedString1409()
		{
			string value;
			if ((value = Cache[1409]) == null)
			{
				value = DecodeAndCache(1409, 19620, 31);
			}
			return value;
		}
		public static string GetCachedString1410()
		{
			string value;
			if ((value = Cache[1410]) == null)
			{
				// 19620 + 31 = 19651. After this point the lengths drop back to about 7 to 14.
				value = DecodeAndCache(1410, 19651, 10);
			}
			return value;
		}
		public static string GetCachedString1411()
		{
			string value;
			if ((value = Cache[1411]) == null)
			{
				value = DecodeAndCache(1411, 19661, 11);
			}
			return value;
		}
		public static string GetCachedString1412()
		{
			string value;
			if ((value = Cache[1412]) == null)
			{
				value = DecodeAndCache(1412, 19672, 11);
			}
			return value;
		}
		public static string GetCachedString1413()
		{
			string value;
			if ((value = Cache[1413]) == null)
			{
				value = DecodeAndCache(1413, 19683, 12);
			}
			return value;
		}
		public static string GetCachedString1414()
		{
			string value;
			if ((value = Cache[1414]) == null)
			{
				value = DecodeAndCache(1414, 19695, 10);
			}
			return value;
		}
		public static string GetCachedString1415()
		{
			string value;
			if ((value = Cache[1415]) == null)
			{
				value = DecodeAndCache(1415, 19705, 11);
			}
			return value;
		}
		public static string GetCachedString1416()
		{
			string value;
			if ((value = Cache[1416]) == null)
			{
				value = DecodeAndCache(1416, 19716, 12);
			}
			return value;
		}
		public static string GetCachedString1417()
		{
			string value;
			if ((value = Cache[1417]) == null)
			{
				value = DecodeAndCache(1417, 19728, 13);
			}
			return value;
		}
		public static string GetCachedString1418()
		{
			string value;
			if ((value = Cache[1418]) == null)
			{
				value = DecodeAndCache(1418, 19741, 9);
			}
			return value;
		}
		public static string GetCachedString1419()
		{
			string value;
			if ((value = Cache[1419]) == null)
			{
				value = DecodeAndCache(1419, 19750, 10);
			}
			return value;
		}
		public static string GetCachedString1420()
		{
			string value;
			if ((value = Cache[1420]) == null)
			{
				value = DecodeAndCache(1420, 19760, 12);
			}
			return value;
		}
		public static string GetCachedString1421()
		{
			string value;
			if ((value = Cache[1421]) == null)
			{
				value = DecodeAndCache(1421, 19772, 13);
			}
			return value;
		}
		public static string GetCachedString1422()
		{
			string value;
			if ((value = Cache[1422]) == null)
			{
				value = DecodeAndCache(1422, 19785, 10);
			}
			return value;
		}
		public static string GetCachedString1423()
		{
			string value;
			if ((value = Cache[1423]) == null)
			{
				value = DecodeAndCache(1423, 19795, 11);
			}
			return value;
		}
		public static string GetCachedString1424()
		{
			string value;
			if ((value = Cache[1424]) == null)
			{
				value = DecodeAndCache(1424, 19806, 9);
			}
			return value;
		}
		public static string GetCachedString1425()
		{
			string value;
			if ((value = Cache[1425]) == null)
			{
				value = DecodeAndCache(1425, 19815, 10);
			}
			return value;
		}
		public static string GetCachedString1426()
		{
			string value;
			if ((value = Cache[1426]) == null)
			{
				value = DecodeAndCache(1426, 19825, 11);
			}
			return value;
		}
		public static string GetCachedString1427()
		{
			string value;
			if ((value = Cache[1427]) == null)
			{
				value = DecodeAndCache(1427, 19836, 12);
			}
			return value;
		}
		public static string GetCachedString1428()
		{
			string value;
			if ((value = Cache[1428]) == null)
			{
				value = DecodeAndCache(1428, 19848, 9);
			}
			return value;
		}
		public static string GetCachedString1429()
		{
			string value;
			if ((value = Cache[1429]) == null)
			{
				value = DecodeAndCache(1429, 19857, 10);
			}
			return value;
		}
		public static string GetCachedString1430()
		{
			string value;
			if ((value = Cache[1430]) == null)
			{
				value = DecodeAndCache(1430, 19867, 9);
			}
			return value;
		}
		public static string GetCachedString1431()
		{
			string value;
			if ((value = Cache[1431]) == null)
			{
				value = DecodeAndCache(1431, 19876, 10);
			}
			return value;
		}
		public static string GetCachedString1432()
		{
			string value;
			if ((value = Cache[1432]) == null)
			{
				value = DecodeAndCache(1432, 19886, 10);
			}
			return value;
		}
		public static string GetCachedString1433()
		{
			string value;
			if ((value = Cache[1433]) == null)
			{
				value = DecodeAndCache(1433, 19896, 11);
			}
			return value;
		}
		public static string GetCachedString1434()
		{
			string value;
			if ((value = Cache[1434]) == null)
			{
				value = DecodeAndCache(1434, 19907, 10);
			}
			return value;
		}
		public static string GetCachedString1435()
		{
			string value;
			if ((value = Cache[1435]) == null)
			{
				value = DecodeAndCache(1435, 19917, 11);
			}
			return value;
		}
		public static string GetCachedString1436()
		{
			string value;
			if ((value = Cache[1436]) == null)
			{
				value = DecodeAndCache(1436, 19928, 11);
			}
			return value;
		}
		public static string GetCachedString1437()
		{
			string value;
			if ((value = Cache[1437]) == null)
			{
				value = DecodeAndCache(1437, 19939, 12);
			}
			return value;
		}
		public static string GetCachedString1438()
		{
			string value;
			if ((value = Cache[1438]) == null)
			{
				// 19939 + 12 = 19951. With 7 units this is among the shortest pieces in the later
				// part of the range, and the next start is 19958.
				value = DecodeAndCache(1438, 19951, 7);
			}
			return value;
		}
		public static string GetCachedString1439()
		{
			string value;
			if ((value = Cache[1439]) == null)
			{
				value = DecodeAndCache(1439, 19958, 8);
			}
			return value;
		}
		public static string GetCachedString1440()
		{
			string value;
			if ((value = Cache[1440]) == null)
			{
				value = DecodeAndCache(1440, 19966, 12);
			}
			return value;
		}
		public static string GetCachedString1441()
		{
			string value;
			if ((value = Cache[1441]) == null)
			{
				value = DecodeAndCache(1441, 19978, 13);
			}
			return value;
		}
		public static string GetCachedString1442()
		{
			string value;
			if ((value = Cache[1442]) == null)
			{
				value = DecodeAndCache(1442, 19991, 13);
			}
			return value;
		}
		public static string GetCachedString1443()
		{
			string value;
			if ((value = Cache[1443]) == null)
			{
				value = DecodeAndCache(1443, 20004, 9);
			}
			return value;
		}
		public static string GetCachedString1444()
		{
			string value;
			if ((value = Cache[1444]) == null)
			{
				value = DecodeAndCache(1444, 20013, 10);
			}
			return value;
		}
		public static string GetCachedString1445()
		{
			string value;
			if ((value = Cache[1445]) == null)
			{
				value = DecodeAndCache(1445, 20023, 9);
			}
			return value;
		}
		public static string GetCachedString1446()
		{
			string value;
			if ((value = Cache[1446]) == null)
			{
				value = DecodeAndCache(1446, 20032, 10);
			}
			return value;
		}
		public static string GetCachedString1447()
		{
			string value;
			if ((value = Cache[1447]) == null)
			{
				value = DecodeAndCache(1447, 20042, 11);
			}
			return value;
		}
		public static string GetCachedString1448()
		{
			string value;
			if ((value = Cache[1448]) == null)
			{
				value = DecodeAndCache(1448, 20053, 12);
			}
			return value;
		}
		public static string GetCachedString1449()
		{
			string value;
			if ((value = Cache[1449]) == null)
			{
				value = DecodeAndCache(1449, 20065, 10);
			}
			return value;
		}
		public static string GetCachedString1450()
		{
			string value;
			if ((value = Cache[1450]) == null)
			{
				value = DecodeAndCache(1450, 20075, 11);
			}
			return value;
		}
		public static string GetCachedString1451()
		{
			string value;
			if ((value = Cache[1451]) == null)
			{
				value = DecodeAndCache(1451, 20086, 14);
			}
			return value;
		}
		public static string GetCachedString1452()
		{
			string value;
			if ((value = Cache[1452]) == null)
			{
				value = DecodeAndCache(1452, 20100, 12);
			}
			return value;
		}
		public static string GetCachedString1453()
		{
			string value;
			if ((value = Cache[1453]) == null)
			{
				value = DecodeAndCache(1453, 20112, 11);
			}
			return value;
		}
		public static string GetCachedString1454()
		{
			string value;
			if ((value = Cache[1454]) == null)
			{
				value = DecodeAndCache(1454, 20123, 11);
			}
			return value;
		}
		public static string GetCachedString1455()
		{
			string value;
			if ((value = Cache[1455]) == null)
			{
				value = DecodeAndCache(1455, 20134, 11);
			}
			return value;
		}
		public static string GetCachedString1456()
		{
			string value;
			if ((value = Cache[1456]) == null)
			{
				value = DecodeAndCache(1456, 20145, 11);
			}
			return value;
		}
		public static string GetCachedString1457()
		{
			string value;
			if ((value = Cache[1457]) == null)
			{
				value = DecodeAndCache(1457, 20156, 10);
			}
			return value;
		}
		public static string GetCachedString1458()
		{
			string value;
			if ((value = Cache[1458]) == null)
			{
				value = DecodeAndCache(1458, 20166, 11);
			}
			return value;
		}
		public static string GetCachedString1459()
		{
			string value;
			if ((value = Cache[1459]) == null)
			{
				value = DecodeAndCache(1459, 20177, 9);
			}
			return value;
		}
		public static string GetCachedString1460()
		{
			string value;
			if ((value = Cache[1460]) == null)
			{
				value = DecodeAndCache(1460, 20186, 10);
			}
			return value;
		}
		public static string GetCachedString1461()
		{
			string value;
			if ((value = Cache[1461]) == null)
			{
				value = DecodeAndCache(1461, 20196, 11);
			}
			return value;
		}
		public static string GetCachedString1462()
		{
			string value;
			if ((value = Cache[1462]) == null)
			{
				value = DecodeAndCache(1462, 20207, 12);
			}
			return value;
		}
		public static string GetCachedString1463()
		{
			string value;
			if ((value = Cache[1463]) == null)
			{
				value = DecodeAndCache(1463, 20219, 12);
			}
			return value;
		}
		public static string GetCachedString1464()
		{
			string value;
			if ((value = Cache[1464]) == null)
			{
				value = DecodeAndCache(1464, 20231, 13);
			}
			return value;
		}
		public static string GetCachedString1465()
		{
			string value;
			if ((value = Cache[1465]) == null)
			{
				value = DecodeAndCache(1465, 20244, 10);
			}
			return value;
		}
		public static string GetCachedString1466()
		{
			string value;
			if ((value = Cache[1466]) == null)
			{
				value = DecodeAndCache(1466, 20254, 11);
			}
			return value;
		}
		public static string GetCachedString1467()
		{
			string value;
			if ((value = Cache[1467]) == null)
			{
				value = DecodeAndCache(1467, 20265, 12);
			}
			return value;
		}
		public static string GetCachedString1468()
		{
			string value;
			if ((value = Cache[1468]) == null)
			{
				// 20265 + 12 = 20277. The last three pieces are 17, 18 and 19 long.
				value = DecodeAndCache(1468, 20277, 17);
			}
			return value;
		}
		public static string GetCachedString1469()
		{
			string value;
			if ((value = Cache[1469]) == null)
			{
				value = DecodeAndCache(1469, 20294, 18);
			}
			return value;
		}
		/// <summary>
		/// Last slot in this part of the class. Its stretch runs from 20312 to 20331 (20312 + 19).
		/// An accessor for slot 1471 that follows the same layout would start at 20331. Across all
		/// 354 slots, 1117 to 1470, the stretches cover 20331 − 15280 = 5051 units.
		/// </summary>
		public static string GetCachedString1470()
		{
			string value;
			if ((value = Cache[1470]) == null)
			{
				// Index 1470 appears both in the Cache lookup and as the first argument, so both
				// must change together if the slot number changes.
				value = DecodeAndCache(1470, 20312, 19);
			}
			return value;
		}
	}
}
