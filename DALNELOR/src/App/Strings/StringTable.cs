namespace App.Strings {
    internal partial class StringTable
    {
  		/// <summary>
  		/// Each accessor reads its own slot of Cache and calls DecodeAndCache only while that slot
  		/// holds null. A non-null slot is returned as is, without touching the packed store. The
  		/// number in the method name, the slot index and the first argument are always the same
  		/// value, so renumbering an entry means changing all three together.
  		/// </summary>
  		public static string LookupString749() {
  			// The second and third arguments are a start offset and a length in the packed store.
  			// Entries sit back to back: each start is the previous start plus the previous length.
  			// Entry 749 covers offsets 10773 through 10785, and entry 750 begins at 10786. If one
  			// length changes without shifting every later offset, neighbouring entries overlap or
  			// leave a gap.
  			return Cache[749] ?? DecodeAndCache(749, 10773, 13);
  		}
  		
  		public static string LookupString750() {
  			// The chain holds: 10773 + 13 = 10786. Equal lengths in a run of neighbours still give
  			// distinct starts, 13 apart here.
  			return Cache[750] ?? DecodeAndCache(750, 10786, 13);
  		}
  		
  		public static string LookupString751() {
  			return Cache[751] ?? DecodeAndCache(751, 10799, 13);
  		}
  		
  		public static string LookupString752() {
  			return Cache[752] ?? DecodeAndCache(752, 10812, 13);
  		}
  		
  		public static string LookupString753() {
  			// The length rises from 13 to 14 here, but the start still follows on from entry 752:
  			// 10812 + 13 = 10825.
  			return Cache[753] ?? DecodeAndCache(753, 10825, 14);
  		}
  		
  		public static string LookupString754() {
  			return Cache[754] ?? DecodeAndCache(754, 10839, 14);
  		}
  		
  		public static string LookupString755() {
  			return Cache[755] ?? DecodeAndCache(755, 10853, 14);
  		}
  		
  		public static string LookupString756() {
  			return Cache[756] ?? DecodeAndCache(756, 10867, 14);
  		}
  		
  		public static string LookupString757() {
  			return Cache[757] ?? DecodeAndCache(757, 10881, 12);
  		}
  		
  		public static string LookupString758() {
  			return Cache[758] ?? DecodeAndCache(758, 10893, 12);
  		}
  		
  		public static string LookupString759() {
  			return Cache[759] ?? DecodeAndCache(759, 10905, 11);
  		}
  		
  		public static string LookupString760() {
  			return Cache[760] ?? DecodeAndCache(760, 10916, 11);
  		}
  		
  		public static string LookupString761() {
  			return Cache[761] ?? DecodeAndCache(761, 10927, 11);
  		}
  		
  		public static string LookupString762() {
  			return Cache[762] ?? DecodeAndCache(762, 10938, 11);
  		}
  		
  		public static string LookupString763() {
  			return Cache[763] ?? DecodeAndCache(763, 10949, 10);
  		}
  		
  		public static string LookupString764() {
  			return Cache[764] ?? DecodeAndCache(764, 10959, 10);
  		}
  		
  		public static string LookupString765() {
  			// This is one of the short entries. 10969 + 7 = 10976 is where entry 766 starts.
  			return Cache[765] ?? DecodeAndCache(765, 10969, 7);
  		}
  		
  		public static string LookupString766() {
  			return Cache[766] ?? DecodeAndCache(766, 10976, 7);
  		}
  		
  		public static string LookupString767() {
  			return Cache[767] ?? DecodeAndCache(767, 10983, 11);
  		}
  		
  		public static string LookupString768() {
  			return Cache[768] ?? DecodeAndCache(768, 10994, 11);
  		}
  		
  		public static string LookupString769() {
  			return Cache[769] ?? DecodeAndCache(769, 11005, 20);
  		}
  		
  		public static string LookupString770() {
  			return Cache[770] ?? DecodeAndCache(770, 11025, 20);
  		}
  		
  		public static string LookupString771() {
  			return Cache[771] ?? DecodeAndCache(771, 11045, 8);
  		}
  		
  		public static string LookupString772() {
  			return Cache[772] ?? DecodeAndCache(772, 11053, 8);
  		}
  		
  		public static string LookupString773() {
  			return Cache[773] ?? DecodeAndCache(773, 11061, 10);
  		}
  		
  		public static string LookupString774() {
  			return Cache[774] ?? DecodeAndCache(774, 11071, 10);
  		}
  		
  		public static string LookupString775() {
  			return Cache[775] ?? DecodeAndCache(775, 11081, 10);
  		}
  		
  		public static string LookupString776() {
  			return Cache[776] ?? DecodeAndCache(776, 11091, 10);
  		}
  		
  		public static string LookupString777() {
  			return Cache[777] ?? DecodeAndCache(777, 11101, 10);
  		}
  		
  		public static string LookupString778() {
  			return Cache[778] ?? DecodeAndCache(778, 11111, 9);
  		}
  		
  		public static string LookupString779() {
  			return Cache[779] ?? DecodeAndCache(779, 11120, 12);
  		}
  		
  		public static string LookupString780() {
  			return Cache[780] ?? DecodeAndCache(780, 11132, 12);
  		}
  		
  		public static string LookupString781() {
  			return Cache[781] ?? DecodeAndCache(781, 11144, 12);
  		}
  		
  		public static string LookupString782() {
  			return Cache[782] ?? DecodeAndCache(782, 11156, 12);
  		}
  		
  		public static string LookupString783() {
  			return Cache[783] ?? DecodeAndCache(783, 11168, 12);
  		}
  		
  		public static string LookupString784() {
  			return Cache[784] ?? DecodeAndCache(784, 11180, 12);
  		}
  		
  		public static string LookupString785() {
  			return Cache[785] ?? DecodeAndCache(785, 11192, 10);
  		}
  		
  		public static string LookupString786() {
  			return Cache[786] ?? DecodeAndCache(786, 11202, 10);
  		}
  		
  		public static string LookupString787() {
  			return Cache[787] ?? DecodeAndCache(787, 11212, 10);
  		}
  		
  		public static string LookupString788() {
  			return Cache[788] ?? DecodeAndCache(788, 11222, 10);
  		}
  		
  		public static string LookupString789() {
  			return Cache[789] ?? DecodeAndCache(789, 11232, 8);
  		}
  		
  		public static string LookupString790() {
  			return Cache[790] ?? DecodeAndCache(790, 11240, 8);
  		}
  		
  		public static string LookupString791() {
  			return Cache[791] ?? DecodeAndCache(791, 11248, 11);
  		}
  		
  		public static string LookupString792() {
  			return Cache[792] ?? DecodeAndCache(792, 11259, 11);
  		}
  		
  		public static string LookupString793() {
  			return Cache[793] ?? DecodeAndCache(793, 11270, 11);
  		}
  		
  		public static string LookupString794() {
  			return Cache[794] ?? DecodeAndCache(794, 11281, 11);
  		}
  		
  		public static string LookupString795() {
  			return Cache[795] ?? DecodeAndCache(795, 11292, 12);
  		}
  		
  		public static string LookupString796() {
  			return Cache[796] ?? DecodeAndCache(796, 11304, 12);
  		}
  		
  		public static string LookupString797() {
  			return Cache[797] ?? DecodeAndCache(797, 11316, 10);
  		}
  		
  		public static string LookupString798() {
  			return Cache[798] ?? DecodeAndCache(798, 11326, 10);
  		}
  		
  		public static string LookupString799() {
  			return Cache[799] ?? DecodeAndCache(799, 11336, 10);
  		}
  		
  		public static string LookupString800() {
  			return Cache[800] ?? DecodeAndCache(800, 11346, 10);
  		}
  		
  		public static string LookupString801() {
  			return Cache[801] ?? DecodeAndCache(801, 11356, 13);
  		}
  		
  		public static string LookupString802() {
  			return Cache[802] ?? DecodeAndCache(802, 11369, 13);
  		}
  		
  		public static string LookupString803() {
  			return Cache[803] ?? DecodeAndCache(803, 11382, 11);
  		}
  		
  		public static string LookupString804() {
  			return Cache[804] ?? DecodeAndCache(804, 11393, 17);
  		}
  		
  		public static string LookupString805() {
  			return Cache[805] ?? DecodeAndCache(805, 11410, 18);
  		}
  		
  		public static string LookupString806() {
  			return Cache[806] ?? DecodeAndCache(806, 11428, 9);
  		}
  		
  		public static string LookupString807() {
  			return Cache[807] ?? DecodeAndCache(807, 11437, 9);
  		}
  		
  		public static string LookupString808() {
  			return Cache[808] ?? DecodeAndCache(808, 11446, 7);
  		}
  		
  		public static string LookupString809() {
  			return Cache[809] ?? DecodeAndCache(809, 11453, 10);
  		}
  		
  		public static string LookupString810() {
  			return Cache[810] ?? DecodeAndCache(810, 11463, 11);
  		}
  		
  		public static string LookupString811() {
  			return Cache[811] ?? DecodeAndCache(811, 11474, 9);
  		}
  		
  		public static string LookupString812() {
  			return Cache[812] ?? DecodeAndCache(812, 11483, 10);
  		}
  		
  		public static string LookupString813() {
  			return Cache[813] ?? DecodeAndCache(813, 11493, 10);
  		}
  		
  		public static string LookupString814() {
  			return Cache[814] ?? DecodeAndCache(814, 11503, 9);
  		}
  		
  		public static string LookupString815() {
  			return Cache[815] ?? DecodeAndCache(815, 11512, 11);
  		}
  		
  		public static string LookupString816() {
  			return Cache[816] ?? DecodeAndCache(816, 11523, 19);
  		}
  		
  		public static string LookupString817() {
  			return Cache[817] ?? DecodeAndCache(817, 11542, 20);
  		}
  		
  		public static string LookupString818() {
  			return Cache[818] ?? DecodeAndCache(818, 11562, 10);
  		}
  		
  		public static string LookupString819() {
  			return Cache[819] ?? DecodeAndCache(819, 11572, 10);
  		}
  		
  		public static string LookupString820() {
  			return Cache[820] ?? DecodeAndCache(820, 11582, 9);
  		}
  		
  		public static string LookupString821() {
  			return Cache[821] ?? DecodeAndCache(821, 11591, 9);
  		}
  		
  		public static string LookupString822() {
  			return Cache[822] ?? DecodeAndCache(822, 11600, 8);
  		}
  		
  		public static string LookupString823() {
  			return Cache[823] ?? DecodeAndCache(823, 11608, 8);
  		}
  		
  		public static string LookupString824() {
  			return Cache[824] ?? DecodeAndCache(824, 11616, 9);
  		}
  		
  		public static string LookupString825() {
  			return Cache[825] ?? DecodeAndCache(825, 11625, 9);
  		}
  		
  		public static string LookupString826() {
  			return Cache[826] ?? DecodeAndCache(826, 11634, 9);
  		}
  		
  		public static string LookupString827() {
  			return Cache[827] ?? DecodeAndCache(827, 11643, 8);
  		}
  		
  		public static string LookupString828() {
  			return Cache[828] ?? DecodeAndCache(828, 11651, 9);
  		}
  		
  		public static string LookupString829() {
  			return Cache[829] ?? DecodeAndCache(829, 11660, 11);
  		}
  		
  		public static string LookupString830() {
  			return Cache[830] ?? DecodeAndCache(830, 11671, 11);
  		}
  		
  		public static string LookupString831() {
  			return Cache[831] ?? DecodeAndCache(831, 11682, 16);
  		}
  		
  		public static string LookupString832() {
  			return Cache[832] ?? DecodeAndCache(832, 11698, 17);
  		}
  		
  		public static string LookupString833() {
  			return Cache[833] ?? DecodeAndCache(833, 11715, 8);
  		}
  		
  		public static string LookupString834() {
  			return Cache[834] ?? DecodeAndCache(834, 11723, 8);
  		}
  		
  		public static string LookupString835() {
  			return Cache[835] ?? DecodeAndCache(835, 11731, 20);
  		}
  		
  		public static string LookupString836() {
  			return Cache[836] ?? DecodeAndCache(836, 11751, 20);
  		}
  		
  		public static string LookupString837() {
  			return Cache[837] ?? DecodeAndCache(837, 11771, 20);
  		}
  		
  		public static string LookupString838() {
  			return Cache[838] ?? DecodeAndCache(838, 11791, 20);
  		}
  		
  		public static string LookupString839() {
  			return Cache[839] ?? DecodeAndCache(839, 11811, 12);
  		}
  		
  		public static string LookupString840() {
  			return Cache[840] ?? DecodeAndCache(840, 11823, 12);
  		}
  		
  		public static string LookupString841() {
  			return Cache[841] ?? DecodeAndCache(841, 11835, 12);
  		}
  		
  		public static string LookupString842() {
  			return Cache[842] ?? DecodeAndCache(842, 11847, 11);
  		}
  		
  		public static string LookupString843() {
  			return Cache[843] ?? DecodeAndCache(843, 11858, 18);
  		}
  		
  		public static string LookupString844() {
  			return Cache[844] ?? DecodeAndCache(844, 11876, 17);
  		}
  		
  		public static string LookupString845() {
  			return Cache[845] ?? DecodeAndCache(845, 11893, 9);
  		}
  		
  		public static string LookupString846() {
  			return Cache[846] ?? DecodeAndCache(846, 11902, 10);
  		}
  		
  		public static string LookupString847() {
  			return Cache[847] ?? DecodeAndCache(847, 11912, 21);
  		}
  		
  		public static string LookupString848() {
  			return Cache[848] ?? DecodeAndCache(848, 11933, 22);
  		}
  		
  		public static string LookupString849() {
  			return Cache[849] ?? DecodeAndCache(849, 11955, 10);
  		}
  		
  		public static string LookupString850() {
  			return Cache[850] ?? DecodeAndCache(850, 11965, 9);
  		}
  		
  		public static string LookupString851() {
  			return Cache[851] ?? DecodeAndCache(851, 11974, 22);
  		}
  		
  		public static string LookupString852() {
  			return Cache[852] ?? DecodeAndCache(852, 11996, 21);
  		}
  		
  		public static string LookupString853() {
  			return Cache[853] ?? DecodeAndCache(853, 12017, 14);
  		}
  		
  		public static string LookupString854() {
  			return Cache[854] ?? DecodeAndCache(854, 12031, 13);
  		}
  		
  		public static string LookupString855() {
  			// Lengths vary a lot between neighbours, so every start must be recomputed from the
  			// one before. Here 12044 + 24 = 12068 for entry 856, and 12068 + 23 = 12091 for entry
  			// 857.
  			return Cache[855] ?? DecodeAndCache(855, 12044, 24);
  		}
  		
  		public static string LookupString856() {
  			return Cache[856] ?? DecodeAndCache(856, 12068, 23);
  		}
  		
  		public static string LookupString857() {
  			return Cache[857] ?? DecodeAndCache(857, 12091, 15);
  		}
  		
  		public static string LookupString858() {
  			return Cache[858] ?? DecodeAndCache(858, 12106, 15);
  		}
  		
  		public static string LookupString859() {
  			return Cache[859] ?? DecodeAndCache(859, 12121, 11);
  		}
  		
  		public static string LookupString860() {
  			return Cache[860] ?? DecodeAndCache(860, 12132, 11);
  		}
  		
  		public static string LookupString861() {
  			return Cache[861] ?? DecodeAndCache(861, 12143, 10);
  		}
  		
  		public static string LookupString862() {
  			return Cache[862] ?? DecodeAndCache(862, 12153, 11);
  		}
  		
  		public static string LookupString863() {
  			return Cache[863] ?? DecodeAndCache(863, 12164, 12);
  		}
  		
  		public static string LookupString864() {
  			return Cache[864] ?? DecodeAndCache(864, 12176, 12);
  		}
  		
  		public static string LookupString865() {
  			// 12188 + 25 = 12213 for entry 866, then 12213 + 25 = 12238 for entry 867.
  			return Cache[865] ?? DecodeAndCache(865, 12188, 25);
  		}
  		
  		public static string LookupString866() {
  			return Cache[866] ?? DecodeAndCache(866, 12213, 25);
  		}
  		
  		public static string LookupString867() {
  			return Cache[867] ?? DecodeAndCache(867, 12238, 11);
  		}
  		
  		public static string LookupString868() {
  			return Cache[868] ?? DecodeAndCache(868, 12249, 11);
  		}
  		
  		public static string LookupString869() {
  			return Cache[869] ?? DecodeAndCache(869, 12260, 12);
  		}
  		
  		public static string LookupString870() {
  			return Cache[870] ?? DecodeAndCache(870, 12272, 12);
  		}
  		
  		public static string LookupString871() {
  			// This is one of the shortest entries. 12284 + 4 = 12288 is the start of entry 872,
  			// and 12288 + 4 = 12292 is the start of entry 873.
  			return Cache[871] ?? DecodeAndCache(871, 12284, 4);
  		}
  		
  		public static string LookupString872() {
  			return Cache[872] ?? DecodeAndCache(872, 12288, 4);
  		}
  		
  		public static string LookupString873() {
  			return Cache[873] ?? DecodeAndCache(873, 12292, 9);
  		}
  		
  		public static string LookupString874() {
  			return Cache[874] ?? DecodeAndCache(874, 12301, 9);
  		}
  		
  		public static string LookupString875() {
  			return Cache[875] ?? DecodeAndCache(875, 12310, 10);
  		}
  		
  		public static string LookupString876() {
  			return Cache[876] ?? DecodeAndCache(876, 12320, 10);
  		}
  		
  		public static string LookupString877() {
  			return Cache[877] ?? DecodeAndCache(877, 12330, 12);
  		}
  		
  		public static string LookupString878() {
  			return Cache[878] ?? DecodeAndCache(878, 12342, 12);
  		}
  		
  		public static string LookupString879() {
  			return Cache[879] ?? DecodeAndCache(879, 12354, 9);
  		}
  		
  		public static string LookupString880() {
  			return Cache[880] ?? DecodeAndCache(880, 12363, 9);
  		}
  		
  		public static string LookupString881() {
  			return Cache[881] ?? DecodeAndCache(881, 12372, 10);
  		}
  		
  		public static string LookupString882() {
  			return Cache[882] ?? DecodeAndCache(882, 12382, 10);
  		}
  		
  		public static string LookupString883() {
  			return Cache[883] ?? DecodeAndCache(883, 12392, 11);
  		}
  		
  		public static string LookupString884() {
  			return Cache[884] ?? DecodeAndCache(884, 12403, 11);
  		}
  		
  		public static string LookupString885() {
  			return Cache[885] ?? DecodeAndCache(885, 12414, 11);
  		}
  		
  		public static string LookupString886() {
  			return Cache[886] ?? DecodeAndCache(886, 12425, 11);
  		}
  		
  		public static string LookupString887() {
  			return Cache[887] ?? DecodeAndCache(887, 12436, 11);
  		}
  		
  		public static string LookupString888() {
  			return Cache[888] ?? DecodeAndCache(888, 12447, 11);
  		}
  		
  		public static string LookupString889() {
  			return Cache[889] ?? DecodeAndCache(889, 12458, 8);
  		}
  		
  		public static string LookupString890() {
  			return Cache[890] ?? DecodeAndCache(890, 12466, 8);
  		}
  		
  		public static string LookupString891() {
  			return Cache[891] ?? DecodeAndCache(891, 12474, 9);
  		}
  		
  		public static string LookupString892() {
  			return Cache[892] ?? DecodeAndCache(892, 12483, 9);
  		}
  		
  		public static string LookupString893() {
  			return Cache[893] ?? DecodeAndCache(893, 12492, 12);
  		}
  		
  		public static string LookupString894() {
  			return Cache[894] ?? DecodeAndCache(894, 12504, 12);
  		}
  		
  		public static string LookupString895() {
  			return Cache[895] ?? DecodeAndCache(895, 12516, 8);
  		}
  		
  		public static string LookupString896() {
  			return Cache[896] ?? DecodeAndCache(896, 12524, 8);
  		}
  		
  		public static string LookupString897() {
  			return Cache[897] ?? DecodeAndCache(897, 12532, 10);
  		}
  		
  		public static string LookupString898() {
  			return Cache[898] ?? DecodeAndCache(898, 12542, 10);
  		}
  		
  		public static string LookupString899() {
  			return Cache[899] ?? DecodeAndCache(899, 12552, 12);
  		}
  		
  		public static string LookupString900() {
  			return Cache[900] ?? DecodeAndCache(900, 12564, 12);
  		}
  		
  		public static string LookupString901() {
  			return Cache[901] ?? DecodeAndCache(901, 12576, 11);
  		}
  		
  		public static string LookupString902() {
  			return Cache[902] ?? DecodeAndCache(902, 12587, 10);
  		}
  		
  		public static string LookupString903() {
  			return Cache[903] ?? DecodeAndCache(903, 12597, 11);
  		}
  		
  		public static string LookupString904() {
  			return Cache[904] ?? DecodeAndCache(904, 12608, 11);
  		}
  		
  		public static string LookupString905() {
  			return Cache[905] ?? DecodeAndCache(905, 12619, 10);
  		}
  		
  		public static string LookupString906() {
  			return Cache[906] ?? DecodeAndCache(906, 12629, 11);
  		}
  		
  		public static string LookupString907() {
  			return Cache[907] ?? DecodeAndCache(907, 12640, 11);
  		}
  		
  		public static string LookupString908() {
  			return Cache[908] ?? DecodeAndCache(908, 12651, 9);
  		}
  		
  		public static string LookupString909() {
  			return Cache[909] ?? DecodeAndCache(909, 12660, 9);
  		}
  		
  		public static string LookupString910() {
  			return Cache[910] ?? DecodeAndCache(910, 12669, 11);
  		}
  		
  		public static string LookupString911() {
  			return Cache[911] ?? DecodeAndCache(911, 12680, 11);
  		}
  		
  		public static string LookupString912() {
  			return Cache[912] ?? DecodeAndCache(912, 12691, 10);
  		}
  		
  		public static string LookupString913() {
  			return Cache[913] ?? DecodeAndCache(913, 12701, 12);
  		}
  		
  		public static string LookupString914() {
  			return Cache[914] ?? DecodeAndCache(914, 12713, 12);
  		}
  		
  		public static string LookupString915() {
  			return Cache[915] ?? DecodeAndCache(915, 12725, 11);
  		}
  		
  		public static string LookupString916() {
  			return Cache[916] ?? DecodeAndCache(916, 12736, 8);
  		}
  		
  		public static string LookupString917() {
  			return Cache[917] ?? DecodeAndCache(917, 12744, 10);
  		}
  		
  		public static string LookupString918() {
  			return Cache[918] ?? DecodeAndCache(918, 12754, 9);
  		}
  		
  		public static string LookupString919() {
  			return Cache[919] ?? DecodeAndCache(919, 12763, 9);
  		}
  		
  		public static string LookupString920() {
  			return Cache[920] ?? DecodeAndCache(920, 12772, 11);
  		}
  		
  		public static string LookupString921() {
  			return Cache[921] ?? DecodeAndCache(921, 12783, 11);
  		}
  		
  		public static string LookupString922() {
  			return Cache[922] ?? DecodeAndCache(922, 12794, 11);
  		}
  		
  		public static string LookupString923() {
  			return Cache[923] ?? DecodeAndCache(923, 12805, 12);
  		}
  		
  		public static string LookupString924() {
  			return Cache[924] ?? DecodeAndCache(924, 12817, 10);
  		}
  		
  		public static string LookupString925() {
  			return Cache[925] ?? DecodeAndCache(925, 12827, 12);
  		}
  		
  		public static string LookupString926() {
  			return Cache[926] ?? DecodeAndCache(926, 12839, 13);
  		}
  		
  		public static string LookupString927() {
  			return Cache[927] ?? DecodeAndCache(927, 12852, 12);
  		}
  		
  		public static string LookupString928() {
  			return Cache[928] ?? DecodeAndCache(928, 12864, 11);
  		}
  		
  		public static string LookupString929() {
  			return Cache[929] ?? DecodeAndCache(929, 12875, 11);
  		}
  		
  		public static string LookupString930() {
  			return Cache[930] ?? DecodeAndCache(930, 12886, 11);
  		}
  		
  		public static string LookupString931() {
  			return Cache[931] ?? DecodeAndCache(931, 12897, 12);
  		}
  		
  		public static string LookupString932() {
  			return Cache[932] ?? DecodeAndCache(932, 12909, 10);
  		}
  		
  		public static string LookupString933() {
  			return Cache[933] ?? DecodeAndCache(933, 12919, 8);
  		}
  		
  		public static string LookupString934() {
  			return Cache[934] ?? DecodeAndCache(934, 12927, 9);
  		}
  		
  		public static string LookupString935() {
  			return Cache[935] ?? DecodeAndCache(935, 12936, 7);
  		}
  		
  		public static string LookupString936() {
  			return Cache[936] ?? DecodeAndCache(936, 12943, 13);
  		}
  		
  		public static string LookupString937() {
  			return Cache[937] ?? DecodeAndCache(937, 12956, 13);
  		}
  		
  		public static string LookupString938() {
  			return Cache[938] ?? DecodeAndCache(938, 12969, 12);
  		}
  		
  		public static string LookupString939() {
  			return Cache[939] ?? DecodeAndCache(939, 12981, 11);
  		}
  		
  		public static string LookupString940() {
  			return Cache[940] ?? DecodeAndCache(940, 12992, 12);
  		}
  		
  		public static string LookupString941() {
  			return Cache[941] ?? DecodeAndCache(941, 13004, 10);
  		}
  		
  		public static string LookupString942() {
  			return Cache[942] ?? DecodeAndCache(942, 13014, 10);
  		}
  		
  		public static string LookupString943() {
  			return Cache[943] ?? DecodeAndCache(943, 13024, 12);
  		}
  		
  		public static string LookupString944() {
  			return Cache[944] ?? DecodeAndCache(944, 13036, 12);
  		}
  		
  		public static string LookupString945() {
  			return Cache[945] ?? DecodeAndCache(945, 13048, 11);
  		}
  		
  		public static string LookupString946() {
  			return Cache[946] ?? DecodeAndCache(946, 13059, 10);
  		}
  		
  		public static string LookupString947() {
  			return Cache[947] ?? DecodeAndCache(947, 13069, 14);
  		}
  		
  		public static string LookupString948() {
  			return Cache[948] ?? DecodeAndCache(948, 13083, 14);
  		}
  		
  		public static string LookupString949() {
  			return Cache[949] ?? DecodeAndCache(949, 13097, 13);
  		}
  		
  		public static string LookupString950() {
  			return Cache[950] ?? DecodeAndCache(950, 13110, 12);
  		}
  		
  		public static string LookupString951() {
  			return Cache[951] ?? DecodeAndCache(951, 13122, 9);
  		}
  		
  		public static string LookupString952() {
  			return Cache[952] ?? DecodeAndCache(952, 13131, 11);
  		}
  		
  		public static string LookupString953() {
  			return Cache[953] ?? DecodeAndCache(953, 13142, 8);
  		}
  		
  		public static string LookupString954() {
  			return Cache[954] ?? DecodeAndCache(954, 13150, 9);
  		}
  		
  		public static string LookupString955() {
  			return Cache[955] ?? DecodeAndCache(955, 13159, 10);
  		}
  		
  		public static string LookupString956() {
  			return Cache[956] ?? DecodeAndCache(956, 13169, 16);
  		}
  		
  		public static string LookupString957() {
  			return Cache[957] ?? DecodeAndCache(957, 13185, 18);
  		}
  		
  		public static string LookupString958() {
  			return Cache[958] ?? DecodeAndCache(958, 13203, 15);
  		}
  		
  		public static string LookupString959() {
  			return Cache[959] ?? DecodeAndCache(959, 13218, 16);
  		}
  		
  		public static string LookupString960() {
  			return Cache[960] ?? DecodeAndCache(960, 13234, 21);
  		}
  		
  		public static string LookupString961() {
  			return Cache[961] ?? DecodeAndCache(961, 13255, 23);
  		}
  		
  		public static string LookupString962() {
  			return Cache[962] ?? DecodeAndCache(962, 13278, 20);
  		}
  		
  		public static string LookupString963() {
  			return Cache[963] ?? DecodeAndCache(963, 13298, 21);
  		}
  		
  		public static string LookupString964() {
  			return Cache[964] ?? DecodeAndCache(964, 13319, 21);
  		}
  		
  		public static string LookupString965() {
  			return Cache[965] ?? DecodeAndCache(965, 13340, 23);
  		}
  		
  		public static string LookupString966() {
  			return Cache[966] ?? DecodeAndCache(966, 13363, 20);
  		}
  		
  		public static string LookupString967() {
  			return Cache[967] ?? DecodeAndCache(967, 13383, 21);
  		}
  		
  		public static string LookupString968() {
  			return Cache[968] ?? DecodeAndCache(968, 13404, 19);
  		}
  		
  		public static string LookupString969() {
  			return Cache[969] ?? DecodeAndCache(969, 13423, 21);
  		}
  		
  		public static string LookupString970() {
  			return Cache[970] ?? DecodeAndCache(970, 13444, 18);
  		}
  		
  		public static string LookupString971() {
  			return Cache[971] ?? DecodeAndCache(971, 13462, 19);
  		}
  		
  		public static string LookupString972() {
  			return Cache[972] ?? DecodeAndCache(972, 13481, 20);
  		}
  		
  		public static string LookupString973() {
  			return Cache[973] ?? DecodeAndCache(973, 13501, 22);
  		}
  		
  		public static string LookupString974() {
  			return Cache[974] ?? DecodeAndCache(974, 13523, 20);
  		}
  		
  		public static string LookupString975() {
  			return Cache[975] ?? DecodeAndCache(975, 13543, 23);
  		}
  		
  		public static string LookupString976() {
  			// 13566 + 25 = 13591 is where entry 977 begins. The long run from entry 956 onward
  			// goes straight back to lengths near 10 with no gap in between.
  			return Cache[976] ?? DecodeAndCache(976, 13566, 25);
  		}
  		
  		public static string LookupString977() {
  			return Cache[977] ?? DecodeAndCache(977, 13591, 11);
  		}
  		
  		public static string LookupString978() {
  			return Cache[978] ?? DecodeAndCache(978, 13602, 12);
  		}
  		
  		public static string LookupString979() {
  			return Cache[979] ?? DecodeAndCache(979, 13614, 10);
  		}
  		
  		public static string LookupString980() {
  			return Cache[980] ?? DecodeAndCache(980, 13624, 11);
  		}
  		
  		public static string LookupString981() {
  			return Cache[981] ?? DecodeAndCache(981, 13635, 9);
  		}
  		
  		public static string LookupString982() {
  			return Cache[982] ?? DecodeAndCache(982, 13644, 12);
  		}
  		
  		public static string LookupString983() {
  			return Cache[983] ?? DecodeAndCache(983, 13656, 13);
  		}
  		
  		public static string LookupString984() {
  			return Cache[984] ?? DecodeAndCache(984, 13669, 14);
  		}
  		
  		public static string LookupString985() {
  			return Cache[985] ?? DecodeAndCache(985, 13683, 12);
  		}
  		
  		public static string LookupString986() {
  			return Cache[986] ?? DecodeAndCache(986, 13695, 11);
  		}
  		
  		public static string LookupString987() {
  			return Cache[987] ?? DecodeAndCache(987, 13706, 10);
  		}
  		
  		public static string LookupString988() {
  			return Cache[988] ?? DecodeAndCache(988, 13716, 12);
  		}
  		
  		public static string LookupString989() {
  			return Cache[989] ?? DecodeAndCache(989, 13728, 14);
  		}
  		
  		public static string LookupString990() {
  			return Cache[990] ?? DecodeAndCache(990, 13742, 15);
  		}
  		
  		public static string LookupString991() {
  			return Cache[991] ?? DecodeAndCache(991, 13757, 12);
  		}
  		
  		public static string LookupString992() {
  			return Cache[992] ?? DecodeAndCache(992, 13769, 13);
  		}
  		
  		public static string LookupString993() {
  			return Cache[993] ?? DecodeAndCache(993, 13782, 13);
  		}
  		
  		public static string LookupString994() {
  			return Cache[994] ?? DecodeAndCache(994, 13795, 11);
  		}
  		
  		public static string LookupString995() {
  			return Cache[995] ?? DecodeAndCache(995, 13806, 12);
  		}
  		
  		public static string LookupString996() {
  			return Cache[996] ?? DecodeAndCache(996, 13818, 14);
  		}
  		
  		public static string LookupString997() {
  			return Cache[997] ?? DecodeAndCache(997, 13832, 10);
  		}
  		
  		public static string LookupString998() {
  			return Cache[998] ?? DecodeAndCache(998, 13842, 12);
  		}
  		
  		public static string LookupString999() {
  			return Cache[999] ?? DecodeAndCache(999, 13854, 9);
  		}
  		
  		public static string LookupString1000() {
  			return Cache[1000] ?? DecodeAndCache(1000, 13863, 13);
  		}
  		
  		public static string LookupString1001() {
  			return Cache[1001] ?? DecodeAndCache(1001, 13876, 14);
  		}
  		
  		public static string LookupString1002() {
  			return Cache[1002] ?? DecodeAndCache(1002, 13890, 13);
  		}
  		
  		public static string LookupString1003() {
  			return Cache[1003] ?? DecodeAndCache(1003, 13903, 13);
  		}
  		
  		public static string LookupString1004() {
  			return Cache[1004] ?? DecodeAndCache(1004, 13916, 11);
  		}
  		
  		public static string LookupString1005() {
  			return Cache[1005] ?? DecodeAndCache(1005, 13927, 12);
  		}
  		
  		public static string LookupString1006() {
  			return Cache[1006] ?? DecodeAndCache(1006, 13939, 13);
  		}
  		
  		public static string LookupString1007() {
  			return Cache[1007] ?? DecodeAndCache(1007, 13952, 11);
  		}
  		
  		public static string LookupString1008() {
  			return Cache[1008] ?? DecodeAndCache(1008, 13963, 12);
  		}
  		
  		public static string LookupString1009() {
  			return Cache[1009] ?? DecodeAndCache(1009, 13975, 10);
  		}
  		
  		public static string LookupString1010() {
  			return Cache[1010] ?? DecodeAndCache(1010, 13985, 10);
  		}
  		
  		public static string LookupString1011() {
  			return Cache[1011] ?? DecodeAndCache(1011, 13995, 11);
  		}
  		
  		public static string LookupString1012() {
  			return Cache[1012] ?? DecodeAndCache(1012, 14006, 9);
  		}
  		
  		public static string LookupString1013() {
  			return Cache[1013] ?? DecodeAndCache(1013, 14015, 14);
  		}
  		
  		public static string LookupString1014() {
  			return Cache[1014] ?? DecodeAndCache(1014, 14029, 15);
  		}
  		
  		public static string LookupString1015() {
  			return Cache[1015] ?? DecodeAndCache(1015, 14044, 13);
  		}
  		
  		public static string LookupString1016() {
  			return Cache[1016] ?? DecodeAndCache(1016, 14057, 13);
  		}
  		
  		public static string LookupString1017() {
  			return Cache[1017] ?? DecodeAndCache(1017, 14070, 11);
  		}
  		
  		public static string LookupString1018() {
  			return Cache[1018] ?? DecodeAndCache(1018, 14081, 13);
  		}
  		
  		public static string LookupString1019() {
  			return Cache[1019] ?? DecodeAndCache(1019, 14094, 14);
  		}
  		
  		public static string LookupString1020() {
  			return Cache[1020] ?? DecodeAndCache(1020, 14108, 12);
  		}
  		
  		public static string LookupString1021() {
  			return Cache[1021] ?? DecodeAndCache(1021, 14120, 11);
  		}
  		
  		public static string LookupString1022() {
  			return Cache[1022] ?? DecodeAndCache(1022, 14131, 12);
  		}
  		
  		public static string LookupString1023() {
  			return Cache[1023] ?? DecodeAndCache(1023, 14143, 13);
  		}
  		
  		public static string LookupString1024() {
  			return Cache[1024] ?? DecodeAndCache(1024, 14156, 11);
  		}
  		
  		public static string LookupString1025() {
  			return Cache[1025] ?? DecodeAndCache(1025, 14167, 12);
  		}
  		
  		public static string LookupString1026() {
  			return Cache[1026] ?? DecodeAndCache(1026, 14179, 11);
  		}
  		
  		public static string LookupString1027() {
  			return Cache[1027] ?? DecodeAndCache(1027, 14190, 12);
  		}
  		
  		public static string LookupString1028() {
  			return Cache[1028] ?? DecodeAndCache(1028, 14202, 8);
  		}
  		
  		public static string LookupString1029() {
  			return Cache[1029] ?? DecodeAndCache(1029, 14210, 9);
  		}
  		
  		public static string LookupString1030() {
  			return Cache[1030] ?? DecodeAndCache(1030, 14219, 8);
  		}
  		
  		public static string LookupString1031() {
  			return Cache[1031] ?? DecodeAndCache(1031, 14227, 10);
  		}
  		
  		public static string LookupString1032() {
  			return Cache[1032] ?? DecodeAndCache(1032, 14237, 9);
  		}
  		
  		public static string LookupString1033() {
  			return Cache[1033] ?? DecodeAndCache(1033, 14246, 8);
  		}
  		
  		public static string LookupString1034() {
  			return Cache[1034] ?? DecodeAndCache(1034, 14254, 11);
  		}
  		
  		public static string LookupString1035() {
  			return Cache[1035] ?? DecodeAndCache(1035, 14265, 12);
  		}
  		
  		public static string LookupString1036() {
  			return Cache[1036] ?? DecodeAndCache(1036, 14277, 11);
  		}
  		
  		public static string LookupString1037() {
  			// 14288 + 20 = 14308 for entry 1038. The back-to-back rule holds across the jump from
  			// short to long entries.
  			return Cache[1037] ?? DecodeAndCache(1037, 14288, 20);
  		}
  		
  		public static string LookupString1038() {
  			return Cache[1038] ?? DecodeAndCache(1038, 14308, 21);
  		}
  		
  		public static string LookupString1039() {
  			return Cache[1039] ?? DecodeAndCache(1039, 14329, 19);
  		}
  		
  		public static string LookupString1040() {
  			return Cache[1040] ?? DecodeAndCache(1040, 14348, 20);
  		}
  		
  		public static string LookupString1041() {
  			return Cache[1041] ?? DecodeAndCache(1041, 14368, 9);
  		}
  		
  		public static string LookupString1042() {
  			return Cache[1042] ?? DecodeAndCache(1042, 14377, 11);
  		}
  		
  		public static string LookupString1043() {
  			return Cache[1043] ?? DecodeAndCache(1043, 14388, 12);
  		}
  		
  		public static string LookupString1044() {
  			return Cache[1044] ?? DecodeAndCache(1044, 14400, 13);
  		}
  		
  		public static string LookupString1045() {
  			return Cache[1045] ?? DecodeAndCache(1045, 14413, 10);
  		}
  		
  		public static string LookupString1046() {
  			return Cache[1046] ?? DecodeAndCache(1046, 14423, 12);
  		}
  		
  		public static string LookupString1047() {
  			return Cache[1047] ?? DecodeAndCache(1047, 14435, 11);
  		}
  		
  		public static string LookupString1048() {
  			return Cache[1048] ?? DecodeAndCache(1048, 14446, 11);
  		}
  		
  		public static string LookupString1049() {
  			return Cache[1049] ?? DecodeAndCache(1049, 14457, 11);
  		}
  		
  		public static string LookupString1050() {
  			return Cache[1050] ?? DecodeAndCache(1050, 14468, 10);
  		}
  		
  		public static string LookupString1051() {
  			return Cache[1051] ?? DecodeAndCache(1051, 14478, 10);
  		}
  		
  		public static string LookupString1052() {
  			return Cache[1052] ?? DecodeAndCache(1052, 14488, 10);
  		}
  		
  		public static string LookupString1053() {
  			return Cache[1053] ?? DecodeAndCache(1053, 14498, 11);
  		}
  		
  		public static string LookupString1054() {
  			return Cache[1054] ?? DecodeAndCache(1054, 14509, 12);
  		}
  		
  		public static string LookupString1055() {
  			return Cache[1055] ?? DecodeAndCache(1055, 14521, 11);
  		}
  		
  		public static string LookupString1056() {
  			return Cache[1056] ?? DecodeAndCache(1056, 14532, 10);
  		}
  		
  		public static string LookupString1057() {
  			return Cache[1057] ?? DecodeAndCache(1057, 14542, 11);
  		}
  		
  		public static string LookupString1058() {
  			return Cache[1058] ?? DecodeAndCache(1058, 14553, 12);
  		}
  		
  		public static string LookupString1059() {
  			return Cache[1059] ?? DecodeAndCache(1059, 14565, 10);
  		}
  		
  		public static string LookupString1060() {
  			return Cache[1060] ?? DecodeAndCache(1060, 14575, 10);
  		}
  		
  		public static string LookupString1061() {
  			return Cache[1061] ?? DecodeAndCache(1061, 14585, 8);
  		}
  		
  		public static string LookupString1062() {
  			return Cache[1062] ?? DecodeAndCache(1062, 14593, 9);
  		}
  		
  		public static string LookupString1063() {
  			return Cache[1063] ?? DecodeAndCache(1063, 14602, 10);
  		}
  		
  		public static string LookupString1064() {
  			return Cache[1064] ?? DecodeAndCache(1064, 14612, 12);
  		}
  		
  		public static string LookupString1065() {
  			return Cache[1065] ?? DecodeAndCache(1065, 14624, 12);
  		}
  		
  		public static string LookupString1066() {
  			return Cache[1066] ?? DecodeAndCache(1066, 14636, 11);
  		}
  		
  		public static string LookupString1067() {
  			return Cache[1067] ?? DecodeAndCache(1067, 14647, 11);
  		}
  		
  		public static string LookupString1068() {
  			return Cache[1068] ?? DecodeAndCache(1068, 14658, 10);
  		}
  		
  		public static string LookupString1069() {
  			return Cache[1069] ?? DecodeAndCache(1069, 14668, 11);
  		}
  		
  		public static string LookupString1070() {
  			return Cache[1070] ?? DecodeAndCache(1070, 14679, 10);
  		}
  		
  		public static string LookupString1071() {
  			return Cache[1071] ?? DecodeAndCache(1071, 14689, 13);
  		}
  		
  		public static string LookupString1072() {
  			return Cache[1072] ?? DecodeAndCache(1072, 14702, 14);
  		}
  		
  		public static string LookupString1073() {
  			return Cache[1073] ?? DecodeAndCache(1073, 14716, 13);
  		}
  		
  		public static string LookupString1074() {
  			return Cache[1074] ?? DecodeAndCache(1074, 14729, 10);
  		}
  		
  		public static string LookupString1075() {
  			return Cache[1075] ?? DecodeAndCache(1075, 14739, 11);
  		}
  		
  		public static string LookupString1076() {
  			return Cache[1076] ?? DecodeAndCache(1076, 14750, 11);
  		}
  		
  		public static string LookupString1077() {
  			return Cache[1077] ?? DecodeAndCache(1077, 14761, 10);
  		}
  		
  		public static string LookupString1078() {
  			return Cache[1078] ?? DecodeAndCache(1078, 14771, 10);
  		}
  		
  		public static string LookupString1079() {
  			return Cache[1079] ?? DecodeAndCache(1079, 14781, 9);
  		}
  		
  		public static string LookupString1080() {
  			return Cache[1080] ?? DecodeAndCache(1080, 14790, 18);
  		}
  		
  		public static string LookupString1081() {
  			return Cache[1081] ?? DecodeAndCache(1081, 14808, 19);
  		}
  		
  		public static string LookupString1082() {
  			return Cache[1082] ?? DecodeAndCache(1082, 14827, 19);
  		}
  		
  		public static string LookupString1083() {
  			return Cache[1083] ?? DecodeAndCache(1083, 14846, 22);
  		}
  		
  		public static string LookupString1084() {
  			return Cache[1084] ?? DecodeAndCache(1084, 14868, 23);
  		}
  		
  		public static string LookupString1085() {
  			return Cache[1085] ?? DecodeAndCache(1085, 14891, 23);
  		}
  		
  		public static string LookupString1086() {
  			return Cache[1086] ?? DecodeAndCache(1086, 14914, 20);
  		}
  		
  		public static string LookupString1087() {
  			return Cache[1087] ?? DecodeAndCache(1087, 14934, 21);
  		}
  		
  		public static string LookupString1088() {
  			return Cache[1088] ?? DecodeAndCache(1088, 14955, 11);
  		}
  		
  		public static string LookupString1089() {
  			return Cache[1089] ?? DecodeAndCache(1089, 14966, 12);
  		}
  		
  		public static string LookupString1090() {
  			return Cache[1090] ?? DecodeAndCache(1090, 14978, 11);
  		}
  		
  		public static string LookupString1091() {
  			return Cache[1091] ?? DecodeAndCache(1091, 14989, 9);
  		}
  		
  		public static string LookupString1092() {
  			return Cache[1092] ?? DecodeAndCache(1092, 14998, 10);
  		}
  		
  		public static string LookupString1093() {
  			return Cache[1093] ?? DecodeAndCache(1093, 15008, 13);
  		}
  		
  		public static string LookupString1094() {
  			return Cache[1094] ?? DecodeAndCache(1094, 15021, 15);
  		}
  		
  		public static string LookupString1095() {
  			return Cache[1095] ?? DecodeAndCache(1095, 15036, 14);
  		}
  		
  		public static string LookupString1096() {
  			return Cache[1096] ?? DecodeAndCache(1096, 15050, 13);
  		}
  		
  		public static string LookupString1097() {
  			return Cache[1097] ?? DecodeAndCache(1097, 15063, 13);
  		}
  		
  		public static string LookupString1098() {
  			return Cache[1098] ?? DecodeAndCache(1098, 15076, 11);
  		}
  		
  		public static string LookupString1099() {
  			return Cache[1099] ?? DecodeAndCache(1099, 15087, 10);
  		}
  		
  		public static string LookupString1100() {
  			return Cache[1100] ?? DecodeAndCache(1100, 15097, 10);
  		}
  		
  		public static string LookupString1101() {
  			return Cache[1101] ?? DecodeAndCache(1101, 15107, 10);
  		}
  		
  		public static string LookupString1102() {
  			return Cache[1102] ?? DecodeAndCache(1102, 15117, 12);
  		}
  		
  		public static string LookupString1103() {
  			return Cache[1103] ?? DecodeAndCache(1103, 15129, 11);
  		}
  		
  		public static string LookupString1104() {
  			return Cache[1104] ?? DecodeAndCache(1104, 15140, 11);
  		}
  		
  		public static string LookupString1105() {
  			return Cache[1105] ?? DecodeAndCache(1105, 15151, 11);
  		}
  		
  		public static string LookupString1106() {
  			return Cache[1106] ?? DecodeAndCache(1106, 15162, 12);
  		}
  		
  		public static string LookupString1107() {
  			return Cache[1107] ?? DecodeAndCache(1107, 15174, 12);
  		}
  		
  		public static string LookupString1108() {
  			return Cache[1108] ?? DecodeAndCache(1108, 15186, 11);
  		}
  		
  		public static string LookupString1109() {
  			return Cache[1109] ?? DecodeAndCache(1109, 15197, 11);
  		}
  		
  		public static string LookupString1110() {
  			return Cache[1110] ?? DecodeAndCache(1110, 15208, 9);
  		}
  		
  		public static string LookupString1111() {
  			return Cache[1111] ?? DecodeAndCache(1111, 15217, 9);
  		}
  		
  		public static string LookupString1112() {
  			return Cache[1112] ?? DecodeAndCache(1112, 15226, 10);
  		}
  		
  		public static string LookupString1113() {
  			return Cache[1113] ?? DecodeAndCache(1113, 15236, 12);
  		}
  		
  		public static string LookupString1114() {
  			return Cache[1114] ?? DecodeAndCache(1114, 15248, 10);
  		}
  		
  		public static string LookupString1115() {
  			return Cache[1115] ?? DecodeAndCache(1115, 15258, 10);
  		}
  		
  		public static string LookupString1116() {
  			// This is the highest index here. It spans offsets 15268 through 15279, so an entry
  			// that keeps the back-to-back layout would start at 15280.
  			return Cache[1116] ?? DecodeAndCache(1116, 15268, 12);
  		}
    }
}
