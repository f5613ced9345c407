/*
 * Holds a run of parameterless string getters, GetString375 through GetString748, and each returns
 * the entry in Cache at its own number when that entry is not null, otherwise it calls
 * DecodeString with that same number and two more integers. Across the whole run, each call's
 * second argument equals the previous call's second argument plus its third, so the pairs act as a
 * start and a length that tile one unbroken range from 9710 to 21773. That makes 374 getters
 * covering 12063 units with no gap and no overlap, at about 32 units per getter on average. The
 * getters share nothing with each other except Cache and DecodeString, and none depends on another
 * having been called first.
 */
namespace Localization
{
    internal partial class StringResources
    {
        /// <summary>
        /// Cache[375] is read on every call, and because ?? tests only for null, any non-null value
        /// there is returned with no call to DecodeString. Only a null slot leads to
        /// DecodeString(375, 9710, 1). This line writes nothing back into Cache, so whether a
        /// second call finds the slot filled depends on DecodeString. The range here is one of the
        /// shortest in the run: a single unit, from 9710 to 9711.
        /// </summary>
        public static string GetString375() => Cache[375] ?? DecodeString(375, 9710, 1);
        /// <summary>
        /// The start 9711 comes from the getter above: 9710 + 1 = 9711. Every later start follows
        /// the same rule. If any length changes, every start after it must shift by the same
        /// amount, or the ranges would no longer abut.
        /// </summary>
        public static string GetString376() => Cache[376] ?? DecodeString(376, 9711, 6);
        /// <summary>
        /// 9717 + 62 = 9779, which is exactly the start GetString378 uses. The method number gives
        /// no hint of size: lengths in this run go from 1 up to 367.
        /// </summary>
        public static string GetString377() => Cache[377] ?? DecodeString(377, 9717, 62);
        public static string GetString378() => Cache[378] ?? DecodeString(378, 9779, 9);
        /// <summary>
        /// These getters are public, but the enclosing class is internal, so they can be reached
        /// only from within the same assembly. Here 9788 + 8 = 9796 hands the next start to
        /// GetString380.
        /// </summary>
        public static string GetString379() => Cache[379] ?? DecodeString(379, 9788, 8);
        public static string GetString380() => Cache[380] ?? DecodeString(380, 9796, 3);
        /// <summary>
        /// Each getter passes its own number twice, once to index Cache and once as DecodeString's
        /// first argument. When copying a line, keep the two equal, or the null check and the call
        /// would refer to different slots. Here 9799 + 59 = 9858.
        /// </summary>
        public static string GetString381() => Cache[381] ?? DecodeString(381, 9799, 59);
        public static string GetString382() => Cache[382] ?? DecodeString(382, 9858, 21);
        public static string GetString383() => Cache[383] ?? DecodeString(383, 9879, 17);
        public static string GetString384() => Cache[384] ?? DecodeString(384, 9896, 3);
        public static string GetString385() => Cache[385] ?? DecodeString(385, 9899, 69);
        public static string GetString386() => Cache[386] ?? DecodeString(386, 9968, 19);
        public static string GetString387() => Cache[387] ?? DecodeString(387, 9987, 8);
        /// <summary>
        /// A two-unit range, 9995 to 9997. It is one of only three with length 2; the others are
        /// GetString391 and GetString538.
        /// </summary>
        public static string GetString388() => Cache[388] ?? DecodeString(388, 9995, 2);
        public static string GetString389() => Cache[389] ?? DecodeString(389, 9997, 4);
        /// <summary>
        /// The preceding four-unit range ends at 9997 + 4 = 10001, and this one takes 45 units from
        /// there to 10046.
        /// </summary>
        public static string GetString390() => Cache[390] ?? DecodeString(390, 10001, 45);
        public static string GetString391() => Cache[391] ?? DecodeString(391, 10046, 2);
        public static string GetString392() => Cache[392] ?? DecodeString(392, 10048, 33);
        public static string GetString393() => Cache[393] ?? DecodeString(393, 10081, 4);
        public static string GetString394() => Cache[394] ?? DecodeString(394, 10085, 41);
        /// <summary>
        /// Here 10126 + 52 = 10178, and the next getter takes 51 from that point to 10229.
        /// Neighbouring lengths that differ by one still give separate, back-to-back ranges.
        /// </summary>
        public static string GetString395() => Cache[395] ?? DecodeString(395, 10126, 52);
        public static string GetString396() => Cache[396] ?? DecodeString(396, 10178, 51);
        public static string GetString397() => Cache[397] ?? DecodeString(397, 10229, 30);
        /// <summary>
        /// A one-unit range at 10259. Like every other getter, a length of 1 still goes through the
        /// same Cache check before any call.
        /// </summary>
        public static string GetString398() => Cache[398] ?? DecodeString(398, 10259, 1);
        public static string GetString399() => Cache[399] ?? DecodeString(399, 10260, 3);
        public static string GetString400() => Cache[400] ?? DecodeString(400, 10263, 6);
        /// <summary>
        /// An 89-unit range, 10269 to 10358, is followed by a 14-unit one. Long and short ranges
        /// sit side by side without any padding between them.
        /// </summary>
        public static string GetString401() => Cache[401] ?? DecodeString(401, 10269, 89);
        public static string GetString402() => Cache[402] ?? DecodeString(402, 10358, 14);
        public static string GetString403() => Cache[403] ?? DecodeString(403, 10372, 6);
        public static string GetString404() => Cache[404] ?? DecodeString(404, 10378, 72);
        public static string GetString405() => Cache[405] ?? DecodeString(405, 10450, 26);
        /// <summary>
        /// A single unit at 10476, bounded by 10450 + 26 before it and by 10477 as the start of
        /// GetString407 after it.
        /// </summary>
        public static string GetString406() => Cache[406] ?? DecodeString(406, 10476, 1);
        public static string GetString407() => Cache[407] ?? DecodeString(407, 10477, 20);
        public static string GetString408() => Cache[408] ?? DecodeString(408, 10497, 56);
        public static string GetString409() => Cache[409] ?? DecodeString(409, 10553, 26);
        public static string GetString410() => Cache[410] ?? DecodeString(410, 10579, 20);
        public static string GetString411() => Cache[411] ?? DecodeString(411, 10599, 4);
        public static string GetString412() => Cache[412] ?? DecodeString(412, 10603, 43);
        /// <summary>
        /// GetString413 and GetString414 both use length 45, but at 10646 and 10691. The second
        /// starts exactly where the first ends (10646 + 45 = 10691), so equal lengths never mean a
        /// shared range.
        /// </summary>
        public static string GetString413() => Cache[413] ?? DecodeString(413, 10646, 45);
        public static string GetString414() => Cache[414] ?? DecodeString(414, 10691, 45);
        public static string GetString415() => Cache[415] ?? DecodeString(415, 10736, 4);
        public static string GetString416() => Cache[416] ?? DecodeString(416, 10740, 47);
        public static string GetString417() => Cache[417] ?? DecodeString(417, 10787, 31);
        public static string GetString418() => Cache[418] ?? DecodeString(418, 10818, 22);
        public static string GetString419() => Cache[419] ?? DecodeString(419, 10840, 24);
        public static string GetString420() => Cache[420] ?? DecodeString(420, 10864, 12);
        public static string GetString421() => Cache[421] ?? DecodeString(421, 10876, 4);
        /// <summary>
        /// A 120-unit range: 10880 + 120 = 11000, which is the start GetString423 uses.
        /// </summary>
        public static string GetString422() => Cache[422] ?? DecodeString(422, 10880, 120);
        public static string GetString423() => Cache[423] ?? DecodeString(423, 11000, 36);
        public static string GetString424() => Cache[424] ?? DecodeString(424, 11036, 25);
        public static string GetString425() => Cache[425] ?? DecodeString(425, 11061, 6);
        public static string GetString426() => Cache[426] ?? DecodeString(426, 11067, 83);
        public static string GetString427() => Cache[427] ?? DecodeString(427, 11150, 19);
        public static string GetString428() => Cache[428] ?? DecodeString(428, 11169, 67);
        public static string GetString429() => Cache[429] ?? DecodeString(429, 11236, 6);
        public static string GetString430() => Cache[430] ?? DecodeString(430, 11242, 98);
        public static string GetString431() => Cache[431] ?? DecodeString(431, 11340, 16);
        public static string GetString432() => Cache[432] ?? DecodeString(432, 11356, 19);
        public static string GetString433() => Cache[433] ?? DecodeString(433, 11375, 4);
        public static string GetString434() => Cache[434] ?? DecodeString(434, 11379, 52);
        public static string GetString435() => Cache[435] ?? DecodeString(435, 11431, 32);
        public static string GetString436() => Cache[436] ?? DecodeString(436, 11463, 27);
        public static string GetString437() => Cache[437] ?? DecodeString(437, 11490, 6);
        public static string GetString438() => Cache[438] ?? DecodeString(438, 11496, 64);
        public static string GetString439() => Cache[439] ?? DecodeString(439, 11560, 4);
        public static string GetString440() => Cache[440] ?? DecodeString(440, 11564, 6);
        /// <summary>
        /// At 138 units (11570 to 11708), this is the longest range up to this point in the run.
        /// Larger ones appear later at GetString492, GetString539 and GetString540.
        /// </summary>
        public static string GetString441() => Cache[441] ?? DecodeString(441, 11570, 138);
        public static string GetString442() => Cache[442] ?? DecodeString(442, 11708, 4);
        public static string GetString443() => Cache[443] ?? DecodeString(443, 11712, 44);
        public static string GetString444() => Cache[444] ?? DecodeString(444, 11756, 26);
        public static string GetString445() => Cache[445] ?? DecodeString(445, 11782, 20);
        public static string GetString446() => Cache[446] ?? DecodeString(446, 11802, 104);
        public static string GetString447() => Cache[447] ?? DecodeString(447, 11906, 8);
        public static string GetString448() => Cache[448] ?? DecodeString(448, 11914, 7);
        public static string GetString449() => Cache[449] ?? DecodeString(449, 11921, 4);
        public static string GetString450() => Cache[450] ?? DecodeString(450, 11925, 49);
        public static string GetString451() => Cache[451] ?? DecodeString(451, 11974, 14);
        /// <summary>
        /// Another one-unit range, 11988 to 11989. Four getters later, GetString456 repeats the
        /// same 1-then-4 pattern at 12075.
        /// </summary>
        public static string GetString452() => Cache[452] ?? DecodeString(452, 11988, 1);
        public static string GetString453() => Cache[453] ?? DecodeString(453, 11989, 4);
        public static string GetString454() => Cache[454] ?? DecodeString(454, 11993, 67);
        public static string GetString455() => Cache[455] ?? DecodeString(455, 12060, 15);
        public static string GetString456() => Cache[456] ?? DecodeString(456, 12075, 1);
        public static string GetString457() => Cache[457] ?? DecodeString(457, 12076, 4);
        public static string GetString458() => Cache[458] ?? DecodeString(458, 12080, 73);
        public static string GetString459() => Cache[459] ?? DecodeString(459, 12153, 22);
        public static string GetString460() => Cache[460] ?? DecodeString(460, 12175, 17);
        public static string GetString461() => Cache[461] ?? DecodeString(461, 12192, 4);
        /// <summary>
        /// A 96-unit range: 12196 + 96 = 12292.
        /// </summary>
        public static string GetString462() => Cache[462] ?? DecodeString(462, 12196, 96);
        public static string GetString463() => Cache[463] ?? DecodeString(463, 12292, 15);
        public static string GetString464() => Cache[464] ?? DecodeString(464, 12307, 27);
        public static string GetString465() => Cache[465] ?? DecodeString(465, 12334, 8);
        public static string GetString466() => Cache[466] ?? DecodeString(466, 12342, 13);
        public static string GetString467() => Cache[467] ?? DecodeString(467, 12355, 18);
        public static string GetString468() => Cache[468] ?? DecodeString(468, 12373, 23);
        public static string GetString469() => Cache[469] ?? DecodeString(469, 12396, 13);
        public static string GetString470() => Cache[470] ?? DecodeString(470, 12409, 18);
        /// <summary>
        /// GetString471 and GetString472 each take 16 units. Together they cover 12427 to 12459.
        /// </summary>
        public static string GetString471() => Cache[471] ?? DecodeString(471, 12427, 16);
        public static string GetString472() => Cache[472] ?? DecodeString(472, 12443, 16);
        public static string GetString473() => Cache[473] ?? DecodeString(473, 12459, 20);
        public static string GetString474() => Cache[474] ?? DecodeString(474, 12479, 13);
        /// <summary>
        /// This starts a run of six three-unit ranges, GetString475 through GetString480: 12492 + 6
        /// × 3 = 12510, which is the start of GetString481.
        /// </summary>
        public static string GetString475() => Cache[475] ?? DecodeString(475, 12492, 3);
        public static string GetString476() => Cache[476] ?? DecodeString(476, 12495, 3);
        public static string GetString477() => Cache[477] ?? DecodeString(477, 12498, 3);
        public static string GetString478() => Cache[478] ?? DecodeString(478, 12501, 3);
        public static string GetString479() => Cache[479] ?? DecodeString(479, 12504, 3);
        public static string GetString480() => Cache[480] ?? DecodeString(480, 12507, 3);
        /// <summary>
        /// A four-unit range, 12510 to 12514, splits the threes. GetString482 and GetString483 then
        /// take three units each, so 12514 + 6 = 12520 is where GetString484 begins.
        /// </summary>
        public static string GetString481() => Cache[481] ?? DecodeString(481, 12510, 4);
        public static string GetString482() => Cache[482] ?? DecodeString(482, 12514, 3);
        public static string GetString483() => Cache[483] ?? DecodeString(483, 12517, 3);
        /// <summary>
        /// Checking the block just above: the lengths from GetString475 to GetString483 sum to 28,
        /// and 12492 + 28 = 12520 matches the start used here.
        /// </summary>
        public static string GetString484() => Cache[484] ?? DecodeString(484, 12520, 9);
        public static string GetString485() => Cache[485] ?? DecodeString(485, 12529, 12);
        public static string GetString486() => Cache[486] ?? DecodeString(486, 12541, 75);
        public static string GetString487() => Cache[487] ?? DecodeString(487, 12616, 12);
        public static string GetString488() => Cache[488] ?? DecodeString(488, 12628, 58);
        public static string GetString489() => Cache[489] ?? DecodeString(489, 12686, 4);
        public static string GetString490() => Cache[490] ?? DecodeString(490, 12690, 93);
        public static string GetString491() => Cache[491] ?? DecodeString(491, 12783, 52);
        /// <summary>
        /// At 243 units (12835 to 13078), this is one of the three longest ranges in the run.
        /// </summary>
        public static string GetString492() => Cache[492] ?? DecodeString(492, 12835, 243);
        /// <summary>
        /// A 117-unit range: 13078 + 117 = 13195. It directly follows the 243-unit one, with
        /// nothing in between.
        /// </summary>
        public static string GetString493() => Cache[493] ?? DecodeString(493, 13078, 117);
        public static string GetString494() => Cache[494] ?? DecodeString(494, 13195, 4);
        public static string GetString495() => Cache[495] ?? DecodeString(495, 13199, 69);
        public static string GetString496() => Cache[496] ?? DecodeString(496, 13268, 63);
        public static string GetString497() => Cache[497] ?? DecodeString(497, 13331, 6);
        /// <summary>
        /// A 129-unit range, 13337 to 13466.
        /// </summary>
        public static string GetString498() => Cache[498] ?? DecodeString(498, 13337, 129);
        public static string GetString499() => Cache[499] ?? DecodeString(499, 13466, 40);
        public static string GetString500() => Cache[500] ?? DecodeString(500, 13506, 19);
        public static string GetString501() => Cache[501] ?? DecodeString(501, 13525, 116);
        public static string GetString502() => Cache[502] ?? DecodeString(502, 13641, 16);
        public static string GetString503() => Cache[503] ?? DecodeString(503, 13657, 14);
        public static string GetString504() => Cache[504] ?? DecodeString(504, 13671, 78);
        public static string GetString505() => Cache[505] ?? DecodeString(505, 13749, 6);
        public static string GetString506() => Cache[506] ?? DecodeString(506, 13755, 92);
        /// <summary>
        /// This begins five short ranges of lengths 11, 11, 12, 12 and 12. Their sum is 58, and
        /// 13847 + 58 = 13905, the start of GetString512.
        /// </summary>
        public static string GetString507() => Cache[507] ?? DecodeString(507, 13847, 11);
        public static string GetString508() => Cache[508] ?? DecodeString(508, 13858, 11);
        public static string GetString509() => Cache[509] ?? DecodeString(509, 13869, 12);
        public static string GetString510() => Cache[510] ?? DecodeString(510, 13881, 12);
        public static string GetString511() => Cache[511] ?? DecodeString(511, 13893, 12);
        public static string GetString512() => Cache[512] ?? DecodeString(512, 13905, 6);
        /// <summary>
        /// A 128-unit range: 13911 + 128 = 14039.
        /// </summary>
        public static string GetString513() => Cache[513] ?? DecodeString(513, 13911, 128);
        public static string GetString514() => Cache[514] ?? DecodeString(514, 14039, 4);
        public static string GetString515() => Cache[515] ?? DecodeString(515, 14043, 72);
        public static string GetString516() => Cache[516] ?? DecodeString(516, 14115, 45);
        public static string GetString517() => Cache[517] ?? DecodeString(517, 14160, 4);
        public static string GetString518() => Cache[518] ?? DecodeString(518, 14164, 94);
        public static string GetString519() => Cache[519] ?? DecodeString(519, 14258, 61);
        public static string GetString520() => Cache[520] ?? DecodeString(520, 14319, 20);
        public static string GetString521() => Cache[521] ?? DecodeString(521, 14339, 4);
        public static string GetString522() => Cache[522] ?? DecodeString(522, 14343, 39);
        public static string GetString523() => Cache[523] ?? DecodeString(523, 14382, 43);
        public static string GetString524() => Cache[524] ?? DecodeString(524, 14425, 61);
        public static string GetString525() => Cache[525] ?? DecodeString(525, 14486, 4);
        public static string GetString526() => Cache[526] ?? DecodeString(526, 14490, 94);
        public static string GetString527() => Cache[527] ?? DecodeString(527, 14584, 39);
        public static string GetString528() => Cache[528] ?? DecodeString(528, 14623, 53);
        public static string GetString529() => Cache[529] ?? DecodeString(529, 14676, 4);
        public static string GetString530() => Cache[530] ?? DecodeString(530, 14680, 89);
        public static string GetString531() => Cache[531] ?? DecodeString(531, 14769, 60);
        public static string GetString532() => Cache[532] ?? DecodeString(532, 14829, 31);
        /// <summary>
        /// A one-unit range at 14860. It is the last length-1 getter in this run.
        /// </summary>
        public static string GetString533() => Cache[533] ?? DecodeString(533, 14860, 1);
        public static string GetString534() => Cache[534] ?? DecodeString(534, 14861, 6);
        public static string GetString535() => Cache[535] ?? DecodeString(535, 14867, 86);
        public static string GetString536() => Cache[536] ?? DecodeString(536, 14953, 12);
        public static string GetString537() => Cache[537] ?? DecodeString(537, 14965, 3);
        /// <summary>
        /// A two-unit range, 14968 to 14970, directly in front of the two longest ranges.
        /// </summary>
        public static string GetString538() => Cache[538] ?? DecodeString(538, 14968, 2);
        /// <summary>
        /// A 253-unit range, 14970 to 15223.
        /// </summary>
        public static string GetString539() => Cache[539] ?? DecodeString(539, 14970, 253);
        /// <summary>
        /// At 367 units (15223 to 15590), this is the longest range in the run. Together with the
        /// getter above it spans 620 units: 14970 + 620 = 15590.
        /// </summary>
        public static string GetString540() => Cache[540] ?? DecodeString(540, 15223, 367);
        public static string GetString541() => Cache[541] ?? DecodeString(541, 15590, 19);
        public static string GetString542() => Cache[542] ?? DecodeString(542, 15609, 6);
        public static string GetString543() => Cache[543] ?? DecodeString(543, 15615, 3);
        public static string GetString544() => Cache[544] ?? DecodeString(544, 15618, 8);
        public static string GetString545() => Cache[545] ?? DecodeString(545, 15626, 25);
        public static string GetString546() => Cache[546] ?? DecodeString(546, 15651, 27);
        public static string GetString547() => Cache[547] ?? DecodeString(547, 15678, 37);
        public static string GetString548() => Cache[548] ?? DecodeString(548, 15715, 20);
        public static string GetString549() => Cache[549] ?? DecodeString(549, 15735, 16);
        /// <summary>
        /// A five-unit range: 15751 + 5 = 15756.
        /// </summary>
        public static string GetString550() => Cache[550] ?? DecodeString(550, 15751, 5);
        public static string GetString551() => Cache[551] ?? DecodeString(551, 15756, 3);
        public static string GetString552() => Cache[552] ?? DecodeString(552, 15759, 40);
        public static string GetString553() => Cache[553] ?? DecodeString(553, 15799, 15);
        public static string GetString554() => Cache[554] ?? DecodeString(554, 15814, 6);
        /// <summary>
        /// A 111-unit range, 15820 to 15931.
        /// </summary>
        public static string GetString555() => Cache[555] ?? DecodeString(555, 15820, 111);
        public static string GetString556() => Cache[556] ?? DecodeString(556, 15931, 14);
        public static string GetString557() => Cache[557] ?? DecodeString(557, 15945, 6);
        public static string GetString558() => Cache[558] ?? DecodeString(558, 15951, 79);
        public static string GetString559() => Cache[559] ?? DecodeString(559, 16030, 50);
        public static string GetString560() => Cache[560] ?? DecodeString(560, 16080, 10);
        public static string GetString561() => Cache[561] ?? DecodeString(561, 16090, 88);
        public static string GetString562() => Cache[562] ?? DecodeString(562, 16178, 13);
        public static string GetString563() => Cache[563] ?? DecodeString(563, 16191, 14);
        public static string GetString564() => Cache[564] ?? DecodeString(564, 16205, 6);
        public static string GetString565() => Cache[565] ?? DecodeString(565, 16211, 68);
        public static string GetString566() => Cache[566] ?? DecodeString(566, 16279, 34);
        public static string GetString567() => Cache[567] ?? DecodeString(567, 16313, 4);
        public static string GetString568() => Cache[568] ?? DecodeString(568, 16317, 72);
        public static string GetString569() => Cache[569] ?? DecodeString(569, 16389, 3);
        public static string GetString570() => Cache[570] ?? DecodeString(570, 16392, 75);
        public static string GetString571() => Cache[571] ?? DecodeString(571, 16467, 4);
        public static string GetString572() => Cache[572] ?? DecodeString(572, 16471, 57);
        public static string GetString573() => Cache[573] ?? DecodeString(573, 16528, 54);
        public static string GetString574() => Cache[574] ?? DecodeString(574, 16582, 4);
        /// <summary>
        /// This begins fourteen short ranges, GetString575 to GetString588, with lengths 8, 3, 4,
        /// 4, 6, 3, 7, 6, 5, 6, 3, 4, 13 and 4. They sum to 76, and 16586 + 76 = 16662 matches the
        /// start of GetString589.
        /// </summary>
        public static string GetString575() => Cache[575] ?? DecodeString(575, 16586, 8);
        public static string GetString576() => Cache[576] ?? DecodeString(576, 16594, 3);
        public static string GetString577() => Cache[577] ?? DecodeString(577, 16597, 4);
        public static string GetString578() => Cache[578] ?? DecodeString(578, 16601, 4);
        public static string GetString579() => Cache[579] ?? DecodeString(579, 16605, 6);
        public static string GetString580() => Cache[580] ?? DecodeString(580, 16611, 3);
        public static string GetString581() => Cache[581] ?? DecodeString(581, 16614, 7);
        public static string GetString582() => Cache[582] ?? DecodeString(582, 16621, 6);
        public static string GetString583() => Cache[583] ?? DecodeString(583, 16627, 5);
        public static string GetString584() => Cache[584] ?? DecodeString(584, 16632, 6);
        public static string GetString585() => Cache[585] ?? DecodeString(585, 16638, 3);
        public static string GetString586() => Cache[586] ?? DecodeString(586, 16641, 4);
        public static string GetString587() => Cache[587] ?? DecodeString(587, 16645, 13);
        public static string GetString588() => Cache[588] ?? DecodeString(588, 16658, 4);
        public static string GetString589() => Cache[589] ?? DecodeString(589, 16662, 80);
        public static string GetString590() => Cache[590] ?? DecodeString(590, 16742, 36);
        public static string GetString591() => Cache[591] ?? DecodeString(591, 16778, 70);
        public static string GetString592() => Cache[592] ?? DecodeString(592, 16848, 93);
        public static string GetString593() => Cache[593] ?? DecodeString(593, 16941, 18);
        public static string GetString594() => Cache[594] ?? DecodeString(594, 16959, 4);
        public static string GetString595() => Cache[595] ?? DecodeString(595, 16963, 73);
        public static string GetString596() => Cache[596] ?? DecodeString(596, 17036, 60);
        public static string GetString597() => Cache[597] ?? DecodeString(597, 17096, 15);
        public static string GetString598() => Cache[598] ?? DecodeString(598, 17111, 16);
        public static string GetString599() => Cache[599] ?? DecodeString(599, 17127, 12);
        /// <summary>
        /// GetString600 and GetString601 each take five units, covering 17139 to 17149.
        /// </summary>
        public static string GetString600() => Cache[600] ?? DecodeString(600, 17139, 5);
        public static string GetString601() => Cache[601] ?? DecodeString(601, 17144, 5);
        public static string GetString602() => Cache[602] ?? DecodeString(602, 17149, 12);
        /// <summary>
        /// GetString603 and GetString604 each take 13 units. Then 17174 + 13 = 17187 is where
        /// GetString605 starts.
        /// </summary>
        public static string GetString603() => Cache[603] ?? DecodeString(603, 17161, 13);
        public static string GetString604() => Cache[604] ?? DecodeString(604, 17174, 13);
        public static string GetString605() => Cache[605] ?? DecodeString(605, 17187, 14);
        public static string GetString606() => Cache[606] ?? DecodeString(606, 17201, 6);
        public static string GetString607() => Cache[607] ?? DecodeString(607, 17207, 106);
        public static string GetString608() => Cache[608] ?? DecodeString(608, 17313, 6);
        public static string GetString609() => Cache[609] ?? DecodeString(609, 17319, 96);
        public static string GetString610() => Cache[610] ?? DecodeString(610, 17415, 81);
        public static string GetString611() => Cache[611] ?? DecodeString(611, 17496, 8);
        public static string GetString612() => Cache[612] ?? DecodeString(612, 17504, 88);
        public static string GetString613() => Cache[613] ?? DecodeString(613, 17592, 22);
        public static string GetString614() => Cache[614] ?? DecodeString(614, 17614, 6);
        public static string GetString615() => Cache[615] ?? DecodeString(615, 17620, 4);
        /// <summary>
        /// A 162-unit range: 17624 + 162 = 17786.
        /// </summary>
        public static string GetString616() => Cache[616] ?? DecodeString(616, 17624, 162);
        public static string GetString617() => Cache[617] ?? DecodeString(617, 17786, 41);
        public static string GetString618() => Cache[618] ?? DecodeString(618, 17827, 20);
        public static string GetString619() => Cache[619] ?? DecodeString(619, 17847, 8);
        /// <summary>
        /// A 143-unit range, 17855 to 17998.
        /// </summary>
        public static string GetString620() => Cache[620] ?? DecodeString(620, 17855, 143);
        public static string GetString621() => Cache[621] ?? DecodeString(621, 17998, 28);
        public static string GetString622() => Cache[622] ?? DecodeString(622, 18026, 9);
        public static string GetString623() => Cache[623] ?? DecodeString(623, 18035, 13);
        public static string GetString624() => Cache[624] ?? DecodeString(624, 18048, 11);
        /// <summary>
        /// A 124-unit range: 18059 + 124 = 18183.
        /// </summary>
        public static string GetString625() => Cache[625] ?? DecodeString(625, 18059, 124);
        public static string GetString626() => Cache[626] ?? DecodeString(626, 18183, 32);
        public static string GetString627() => Cache[627] ?? DecodeString(627, 18215, 4);
        public static string GetString628() => Cache[628] ?? DecodeString(628, 18219, 94);
        public static string GetString629() => Cache[629] ?? DecodeString(629, 18313, 19);
        public static string GetString630() => Cache[630] ?? DecodeString(630, 18332, 4);
        public static string GetString631() => Cache[631] ?? DecodeString(631, 18336, 80);
        public static string GetString632() => Cache[632] ?? DecodeString(632, 18416, 39);
        public static string GetString633() => Cache[633] ?? DecodeString(633, 18455, 4);
        public static string GetString634() => Cache[634] ?? DecodeString(634, 18459, 53);
        public static string GetString635() => Cache[635] ?? DecodeString(635, 18512, 20);
        public static string GetString636() => Cache[636] ?? DecodeString(636, 18532, 66);
        public static string GetString637() => Cache[637] ?? DecodeString(637, 18598, 27);
        public static string GetString638() => Cache[638] ?? DecodeString(638, 18625, 17);
        public static string GetString639() => Cache[639] ?? DecodeString(639, 18642, 20);
        public static string GetString640() => Cache[640] ?? DecodeString(640, 18662, 19);
        public static string GetString641() => Cache[641] ?? DecodeString(641, 18681, 28);
        public static string GetString642() => Cache[642] ?? DecodeString(642, 18709, 7);
        public static string GetString643() => Cache[643] ?? DecodeString(643, 18716, 4);
        public static string GetString644() => Cache[644] ?? DecodeString(644, 18720, 45);
        public static string GetString645() => Cache[645] ?? DecodeString(645, 18765, 17);
        public static string GetString646() => Cache[646] ?? DecodeString(646, 18782, 6);
        public static string GetString647() => Cache[647] ?? DecodeString(647, 18788, 75);
        public static string GetString648() => Cache[648] ?? DecodeString(648, 18863, 4);
        public static string GetString649() => Cache[649] ?? DecodeString(649, 18867, 42);
        /// <summary>
        /// Four-unit ranges recur throughout the run, for example at GetString648, GetString650,
        /// GetString653 and GetString656. Each one moves the next start on by exactly 4, as in
        /// 18909 + 4 = 18913 here.
        /// </summary>
        public static string GetString650() => Cache[650] ?? DecodeString(650, 18909, 4);
        public static string GetString651() => Cache[651] ?? DecodeString(651, 18913, 72);
        public static string GetString652() => Cache[652] ?? DecodeString(652, 18985, 18);
        public static string GetString653() => Cache[653] ?? DecodeString(653, 19003, 4);
        public static string GetString654() => Cache[654] ?? DecodeString(654, 19007, 55);
        public static string GetString655() => Cache[655] ?? DecodeString(655, 19062, 15);
        public static string GetString656() => Cache[656] ?? DecodeString(656, 19077, 4);
        public static string GetString657() => Cache[657] ?? DecodeString(657, 19081, 89);
        public static string GetString658() => Cache[658] ?? DecodeString(658, 19170, 26);
        public static string GetString659() => Cache[659] ?? DecodeString(659, 19196, 22);
        public static string GetString660() => Cache[660] ?? DecodeString(660, 19218, 7);
        public static string GetString661() => Cache[661] ?? DecodeString(661, 19225, 4);
        public static string GetString662() => Cache[662] ?? DecodeString(662, 19229, 59);
        public static string GetString663() => Cache[663] ?? DecodeString(663, 19288, 43);
        public static string GetString664() => Cache[664] ?? DecodeString(664, 19331, 29);
        /// <summary>
        /// This begins three eleven-unit ranges, GetString665 to GetString667: 19360 + 33 = 19393,
        /// which is the start of GetString668.
        /// </summary>
        public static string GetString665() => Cache[665] ?? DecodeString(665, 19360, 11);
        public static string GetString666() => Cache[666] ?? DecodeString(666, 19371, 11);
        public static string GetString667() => Cache[667] ?? DecodeString(667, 19382, 11);
        public static string GetString668() => Cache[668] ?? DecodeString(668, 19393, 4);
        public static string GetString669() => Cache[669] ?? DecodeString(669, 19397, 90);
        public static string GetString670() => Cache[670] ?? DecodeString(670, 19487, 4);
        public static string GetString671() => Cache[671] ?? DecodeString(671, 19491, 53);
        public static string GetString672() => Cache[672] ?? DecodeString(672, 19544, 4);
        public static string GetString673() => Cache[673] ?? DecodeString(673, 19548, 68);
        public static string GetString674() => Cache[674] ?? DecodeString(674, 19616, 18);
        public static string GetString675() => Cache[675] ?? DecodeString(675, 19634, 4);
        public static string GetString676() => Cache[676] ?? DecodeString(676, 19638, 56);
        public static string GetString677() => Cache[677] ?? DecodeString(677, 19694, 16);
        public static string GetString678() => Cache[678] ?? DecodeString(678, 19710, 4);
        public static string GetString679() => Cache[679] ?? DecodeString(679, 19714, 71);
        public static string GetString680() => Cache[680] ?? DecodeString(680, 19785, 17);
        public static string GetString681() => Cache[681] ?? DecodeString(681, 19802, 8);
        public static string GetString682() => Cache[682] ?? DecodeString(682, 19810, 13);
        public static string GetString683() => Cache[683] ?? DecodeString(683, 19823, 4);
        public static string GetString684() => Cache[684] ?? DecodeString(684, 19827, 6);
        public static string GetString685() => Cache[685] ?? DecodeString(685, 19833, 48);
        public static string GetString686() => Cache[686] ?? DecodeString(686, 19881, 46);
        /// <summary>
        /// A 78-unit range: 19927 + 78 = 20005.
        /// </summary>
        public static string GetString687() => Cache[687] ?? DecodeString(687, 19927, 78);
        public static string GetString688() => Cache[688] ?? DecodeString(688, 20005, 9);
        public static string GetString689() => Cache[689] ?? DecodeString(689, 20014, 4);
        public static string GetString690() => Cache[690] ?? DecodeString(690, 20018, 72);
        public static string GetString691() => Cache[691] ?? DecodeString(691, 20090, 14);
        public static string GetString692() => Cache[692] ?? DecodeString(692, 20104, 21);
        public static string GetString693() => Cache[693] ?? DecodeString(693, 20125, 14);
        public static string GetString694() => Cache[694] ?? DecodeString(694, 20139, 12);
        public static string GetString695() => Cache[695] ?? DecodeString(695, 20151, 15);
        public static string GetString696() => Cache[696] ?? DecodeString(696, 20166, 4);
        public static string GetString697() => Cache[697] ?? DecodeString(697, 20170, 41);
        public static string GetString698() => Cache[698] ?? DecodeString(698, 20211, 39);
        public static string GetString699() => Cache[699] ?? DecodeString(699, 20250, 4);
        public static string GetString700() => Cache[700] ?? DecodeString(700, 20254, 54);
        public static string GetString701() => Cache[701] ?? DecodeString(701, 20308, 90);
        public static string GetString702() => Cache[702] ?? DecodeString(702, 20398, 65);
        public static string GetString703() => Cache[703] ?? DecodeString(703, 20463, 4);
        public static string GetString704() => Cache[704] ?? DecodeString(704, 20467, 6);
        public static string GetString705() => Cache[705] ?? DecodeString(705, 20473, 52);
        public static string GetString706() => Cache[706] ?? DecodeString(706, 20525, 4);
        public static string GetString707() => Cache[707] ?? DecodeString(707, 20529, 40);
        public static string GetString708() => Cache[708] ?? DecodeString(708, 20569, 85);
        public static string GetString709() => Cache[709] ?? DecodeString(709, 20654, 5);
        public static string GetString710() => Cache[710] ?? DecodeString(710, 20659, 11);
        public static string GetString711() => Cache[711] ?? DecodeString(711, 20670, 6);
        /// <summary>
        /// A 92-unit range, 20676 to 20768.
        /// </summary>
        public static string GetString712() => Cache[712] ?? DecodeString(712, 20676, 92);
        public static string GetString713() => Cache[713] ?? DecodeString(713, 20768, 28);
        public static string GetString714() => Cache[714] ?? DecodeString(714, 20796, 12);
        public static string GetString715() => Cache[715] ?? DecodeString(715, 20808, 13);
        public static string GetString716() => Cache[716] ?? DecodeString(716, 20821, 10);
        public static string GetString717() => Cache[717] ?? DecodeString(717, 20831, 9);
        public static string GetString718() => Cache[718] ?? DecodeString(718, 20840, 4);
        /// <summary>
        /// A 115-unit range: 20844 + 115 = 20959.
        /// </summary>
        public static string GetString719() => Cache[719] ?? DecodeString(719, 20844, 115);
        public static string GetString720() => Cache[720] ?? DecodeString(720, 20959, 13);
        public static string GetString721() => Cache[721] ?? DecodeString(721, 20972, 15);
        public static string GetString722() => Cache[722] ?? DecodeString(722, 20987, 4);
        public static string GetString723() => Cache[723] ?? DecodeString(723, 20991, 5);
        public static string GetString724() => Cache[724] ?? DecodeString(724, 20996, 59);
        public static string GetString725() => Cache[725] ?? DecodeString(725, 21055, 13);
        public static string GetString726() => Cache[726] ?? DecodeString(726, 21068, 15);
        public static string GetString727() => Cache[727] ?? DecodeString(727, 21083, 4);
        public static string GetString728() => Cache[728] ?? DecodeString(728, 21087, 74);
        public static string GetString729() => Cache[729] ?? DecodeString(729, 21161, 18);
        public static string GetString730() => Cache[730] ?? DecodeString(730, 21179, 11);
        public static string GetString731() => Cache[731] ?? DecodeString(731, 21190, 11);
        /// <summary>
        /// A 119-unit range, 21201 to 21320.
        /// </summary>
        public static string GetString732() => Cache[732] ?? DecodeString(732, 21201, 119);
        public static string GetString733() => Cache[733] ?? DecodeString(733, 21320, 14);
        public static string GetString734() => Cache[734] ?? DecodeString(734, 21334, 16);
        public static string GetString735() => Cache[735] ?? DecodeString(735, 21350, 6);
        public static string GetString736() => Cache[736] ?? DecodeString(736, 21356, 62);
        public static string GetString737() => Cache[737] ?? DecodeString(737, 21418, 14);
        public static string GetString738() => Cache[738] ?? DecodeString(738, 21432, 16);
        public static string GetString739() => Cache[739] ?? DecodeString(739, 21448, 76);
        public static string GetString740() => Cache[740] ?? DecodeString(740, 21524, 10);
        public static string GetString741() => Cache[741] ?? DecodeString(741, 21534, 11);
        /// <summary>
        /// A 117-unit range: 21545 + 117 = 21662.
        /// </summary>
        public static string GetString742() => Cache[742] ?? DecodeString(742, 21545, 117);
        public static string GetString743() => Cache[743] ?? DecodeString(743, 21662, 13);
        public static string GetString744() => Cache[744] ?? DecodeString(744, 21675, 15);
        public static string GetString745() => Cache[745] ?? DecodeString(745, 21690, 4);
        public static string GetString746() => Cache[746] ?? DecodeString(746, 21694, 5);
        /// <summary>
        /// A 61-unit range: 21699 + 61 = 21760, which is the start the final getter uses.
        /// </summary>
        public static string GetString747() => Cache[747] ?? DecodeString(747, 21699, 61);
        /// <summary>
        /// Last getter in this run: 21760 + 13 = 21773 is the end of the whole tiled range, 12063
        /// units above the first start of 9710. A getter appended after this one and kept to the
        /// same tiling would start at 21773.
        /// </summary>
        public static string GetString748() => Cache[748] ?? DecodeString(748, 21760, 13);
    }
}
