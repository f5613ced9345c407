/*
 * Scans text segment by segment and collects suggested wording changes, then writes them all into
 * one string of escaped records. Two case-insensitive phrase tables drive the first and last
 * passes. The first table can be extended once per process from a file under the user's roaming
 * application-data folder, and both tables are then copied into lists ordered longest key first.
 * Annotate calls EnsureLoaded and splits the input into segments. For each segment it runs the
 * first phrase table, six regex-based rules and then the second table, and every accepted match
 * claims its character span so later rules cannot suggest anything over it. ApplyCase copies the
 * found text's capitalization onto phrase replacements, and JsonEscape prepares each text field
 * for output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using App.Strings;

namespace Glossary
{
    /// <summary>
    /// All state lives in static fields, so every caller in the process shares one pair of tables
    /// and one loaded state.
    /// </summary>
    public static class TermAnnotator
    {
        /// <summary>
        /// Set to true only at the end of EnsureLoaded, after both sorted lists have been assigned.
        /// It is read without the lock as a fast path and read again under _initLock.
        /// </summary>
        private static bool _initialized = false;
        /// <summary>
        /// Private lock object that serializes the first load, so two threads calling Annotate at
        /// once do not both read the file and rebuild the lists.
        /// </summary>
        private static readonly object _initLock = new object();
        
        /// <summary>
        /// Snapshot of TermReplacements taken at load time and ordered by key length, longest
        /// first; Annotate walks it in the first pass. It starts empty and holds nothing until
        /// EnsureLoaded has run.
        /// </summary>
        private static List<KeyValuePair<string, string>> _origSorted = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// The same kind of snapshot for ExtraReplacements, walked by the last pass of each
        /// segment.
        /// </summary>
        private static List<KeyValuePair<string, string>> _relSorted = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Maps a phrase found in the text to its suggested wording, and many keys share one value.
        /// Keys are compared ignoring case, so the initializer cannot hold two keys that differ
        /// only in case: a duplicate makes Add throw while the class is being initialized, and the
        /// type is then unusable. The dictionary is public and writable, and EnsureLoaded adds or
        /// overwrites entries from the file before taking its one snapshot.
        /// </summary>
        public static readonly Dictionary<string, string> TermReplacements = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { StringTable.GetString96(), StringTable.GetString97() },
            { StringTable.GetString98(), StringTable.GetString99() },
            { StringTable.GetString100(), StringTable.GetString101() },
            { StringTable.GetString102(), StringTable.GetString103() },
            { StringTable.GetString104(), StringTable.GetString105() },
            { StringTable.GetString106(), StringTable.GetString107() },
            { StringTable.GetString108(), StringTable.GetString109() },
            { StringTable.GetString110(), StringTable.GetString111() },
            { StringTable.GetString112(), StringTable.GetString113() },
            { StringTable.GetString114(), StringTable.GetString115() },
            { StringTable.GetString116(), StringTable.GetString117() },
            { StringTable.GetString118(), StringTable.GetString119() },
            { StringTable.GetString120(), StringTable.GetString121() },
            { StringTable.GetString122(), StringTable.GetString123() },
            { StringTable.GetString124(), StringTable.GetString125() },
            { StringTable.GetString126(), StringTable.GetString127() },
            { StringTable.GetString128(), StringTable.GetString129() },
            { StringTable.GetString130(), StringTable.GetString131() },
            { StringTable.GetString132(), StringTable.GetString133() },
            { StringTable.GetString134(), StringTable.GetString135() },
            { StringTable.GetString136(), StringTable.GetString137() },
            { StringTable.GetString138(), StringTable.GetString139() },
            { StringTable.GetString140(), StringTable.GetString141() },
            { StringTable.GetString142(), StringTable.GetString143() },
            { StringTable.GetString144(), StringTable.GetString145() },
            { StringTable.GetString146(), StringTable.GetString147() },
            { StringTable.GetString148(), StringTable.GetString149() },
            { StringTable.GetString150(), StringTable.GetString151() },
            { StringTable.GetString152(), StringTable.GetString153() },
            { StringTable.GetString154(), StringTable.GetString155() },
            { StringTable.GetString156(), StringTable.GetString157() },
            { StringTable.GetString158(), StringTable.GetString159() },
            { StringTable.GetString160(), StringTable.GetString161() },
            { StringTable.GetString162(), StringTable.GetString163() },
            { StringTable.GetString164(), StringTable.GetString165() },
            { StringTable.GetString166(), StringTable.GetString167() },
            { StringTable.GetString168(), StringTable.GetString169() },
            { StringTable.GetString170(), StringTable.GetString171() },
            { StringTable.GetString172(), StringTable.GetString173() },
            { StringTable.GetString174(), StringTable.GetString173() },
            { StringTable.GetString175(), StringTable.GetString173() },
            { StringTable.GetString176(), StringTable.GetString177() },
            { StringTable.GetString178(), StringTable.GetString179() },
            { StringTable.GetString180(), StringTable.GetString181() },
            { StringTable.GetString182(), StringTable.GetString183() },
            { StringTable.GetString184(), StringTable.GetString185() },
            { StringTable.GetString186(), StringTable.GetString187() },
            { StringTable.GetString188(), StringTable.GetString189() },
            { StringTable.GetString190(), StringTable.GetString191() },
            { StringTable.GetString192(), StringTable.GetString193() },
            { StringTable.GetString194(), StringTable.GetString195() },
            { StringTable.GetString196(), StringTable.GetString197() },
            { StringTable.GetString198(), StringTable.GetString199() },
            { StringTable.GetString200(), StringTable.GetString201() },
            { StringTable.GetString202(), StringTable.GetString203() },
            { StringTable.GetString204(), StringTable.GetString205() },
            { StringTable.GetString206(), StringTable.GetString207() },
            { StringTable.GetString208(), StringTable.GetString209() },
            { StringTable.GetString210(), StringTable.GetString211() },
            { StringTable.GetString212(), StringTable.GetString213() },
            { StringTable.GetString214(), StringTable.GetString213() },
            { StringTable.GetString215(), StringTable.GetString216() },
            { StringTable.GetString217(), StringTable.GetString218() },
            { StringTable.GetString219(), StringTable.GetString218() },
            { StringTable.GetString220(), StringTable.GetString218() },
            { StringTable.GetString221(), StringTable.GetString222() },
            { StringTable.GetString223(), StringTable.GetString222() },
            { StringTable.GetString224(), StringTable.GetString225() },
            { StringTable.GetString226(), StringTable.GetString227() },
            { StringTable.GetString228(), StringTable.GetString229() },
            { StringTable.GetString230(), StringTable.GetString231() },
            { StringTable.GetString232(), StringTable.GetString233() },
            { StringTable.GetString234(), StringTable.GetString235() },
            { StringTable.GetString236(), StringTable.GetString237() },
            { StringTable.GetString238(), StringTable.GetString239() },
            { StringTable.GetString240(), StringTable.GetString241() },
            { StringTable.GetString242(), StringTable.GetString243() },
            { StringTable.GetString244(), StringTable.GetString245() },
            { StringTable.GetString246(), StringTable.GetString245() },
            { StringTable.GetString247(), StringTable.GetString248() },
            { StringTable.GetString249(), StringTable.GetString250() },
            { StringTable.GetString251(), StringTable.GetString250() },
            { StringTable.GetString252(), StringTable.GetString250() },
            { StringTable.GetString253(), StringTable.GetString254() },
            { StringTable.GetString255(), StringTable.GetString254() },
            { StringTable.GetString256(), StringTable.GetString257() },
            { StringTable.GetString258(), StringTable.GetString259() },
            { StringTable.GetString260(), StringTable.GetString261() },
            { StringTable.GetString262(), StringTable.GetString263() },
            { StringTable.GetString264(), StringTable.GetString265() },
            { StringTable.GetString266(), StringTable.GetString267() },
            { StringTable.GetString268(), StringTable.GetString269() },
            { StringTable.GetString270(), StringTable.GetString271() },
            { StringTable.GetString272(), StringTable.GetString273() },
            { StringTable.GetString274(), StringTable.GetString275() },
            { StringTable.GetString276(), StringTable.GetString277() },
            { StringTable.GetString278(), StringTable.GetString279() },
            { StringTable.GetString280(), StringTable.GetString281() },
            { StringTable.GetString282(), StringTable.GetString283() },
            { StringTable.GetString284(), StringTable.GetString285() },
            { StringTable.GetString286(), StringTable.GetString287() },
            { StringTable.GetString288(), StringTable.GetString289() },
            { StringTable.GetString290(), StringTable.GetString291() },
            { StringTable.GetString292(), StringTable.GetString293() },
            { StringTable.GetString294(), StringTable.GetString295() },
            { StringTable.GetString296(), StringTable.GetString297() },
            { StringTable.GetString298(), StringTable.GetString297() },
            { StringTable.GetString299(), StringTable.GetString300() },
            { StringTable.GetString301(), StringTable.GetString302() },
            { StringTable.GetString303(), StringTable.GetString304() },
            { StringTable.GetString305(), StringTable.GetString306() },
            { StringTable.GetString307(), StringTable.GetString308() },
            { StringTable.GetString309(), StringTable.GetString310() },
            { StringTable.GetString311(), StringTable.GetString312() },
            { StringTable.GetString313(), StringTable.GetString314() },
            { StringTable.GetString315(), StringTable.GetString316() },
            { StringTable.GetString317(), StringTable.GetString318() },
            { StringTable.GetString319(), StringTable.GetString320() },
            { StringTable.GetString321(), StringTable.GetString322() },
            { StringTable.GetString323(), StringTable.GetString324() },
            { StringTable.GetString325(), StringTable.GetString326() },
            { StringTable.GetString327(), StringTable.GetString326() },
            { StringTable.GetString328(), StringTable.GetString329() },
            { StringTable.GetString330(), StringTable.GetString331() },
            { StringTable.GetString332(), StringTable.GetString333() },
            { StringTable.GetString334(), StringTable.GetString335() },
            { StringTable.GetString336(), StringTable.GetString337() },
            { StringTable.GetString338(), StringTable.GetString339() },
            { StringTable.GetString340(), StringTable.GetString341() },
            { StringTable.GetString342(), StringTable.GetString343() },
            { StringTable.GetString344(), StringTable.GetString345() },
            { StringTable.GetString346(), StringTable.GetString347() },
            { StringTable.GetString348(), StringTable.GetString349() },
            { StringTable.GetString350(), StringTable.GetString351() },
            { StringTable.GetString352(), StringTable.GetString353() },
            { StringTable.GetString354(), StringTable.GetString355() },
            { StringTable.GetString356(), StringTable.GetString357() },
            { StringTable.GetString358(), StringTable.GetString359() },
            { StringTable.GetString360(), StringTable.GetString361() },
            { StringTable.GetString362(), StringTable.GetString363() },
            { StringTable.GetString364(), StringTable.GetString365() },
            { StringTable.GetString366(), StringTable.GetString367() },
            { StringTable.GetString368(), StringTable.GetString369() },
            { StringTable.GetString370(), StringTable.GetString371() },
            { StringTable.GetString372(), StringTable.GetString373() },
            { StringTable.GetString374(), StringTable.GetString375() },
            { StringTable.GetString376(), StringTable.GetString377() },
            { StringTable.GetString378(), StringTable.GetString379() },
            { StringTable.GetString380(), StringTable.GetString381() },
            { StringTable.GetString382(), StringTable.GetString383() },
            { StringTable.GetString384(), StringTable.GetString385() },
            { StringTable.GetString386(), StringTable.GetString387() },
            { StringTable.GetString388(), StringTable.GetString387() },
            { StringTable.GetString389(), StringTable.GetString387() },
            { StringTable.GetString390(), StringTable.GetString391() },
            { StringTable.GetString392(), StringTable.GetString393() },
            { StringTable.GetString394(), StringTable.GetString395() },
            { StringTable.GetString396(), StringTable.GetString397() },
            { StringTable.GetString398(), StringTable.GetString399() },
            { StringTable.GetString400(), StringTable.GetString401() },
            { StringTable.GetString402(), StringTable.GetString403() },
            { StringTable.GetString404(), StringTable.GetString405() },
            { StringTable.GetString406(), StringTable.GetString407() },
            { StringTable.GetString408(), StringTable.GetString409() },
            { StringTable.GetString410(), StringTable.GetString411() },
            { StringTable.GetString412(), StringTable.GetString413() },
            { StringTable.GetString414(), StringTable.GetString415() },
            { StringTable.GetString416(), StringTable.GetString417() },
            { StringTable.GetString418(), StringTable.GetString419() },
            { StringTable.GetString420(), StringTable.GetString421() },
            { StringTable.GetString422(), StringTable.GetString423() },
            { StringTable.GetString424(), StringTable.GetString425() },
            { StringTable.GetString426(), StringTable.GetString427() },
            { StringTable.GetString428(), StringTable.GetString429() },
            { StringTable.GetString430(), StringTable.GetString431() },
            { StringTable.GetString432(), StringTable.GetString433() },
            { StringTable.GetString434(), StringTable.GetString435() },
            { StringTable.GetString436(), StringTable.GetString437() },
            { StringTable.GetString438(), StringTable.GetString439() },
            { StringTable.GetString440(), StringTable.GetString441() },
            { StringTable.GetString442(), StringTable.GetString443() },
            { StringTable.GetString444(), StringTable.GetString445() },
            { StringTable.GetString446(), StringTable.GetString447() },
            { StringTable.GetString448(), StringTable.GetString449() },
            { StringTable.GetString450(), StringTable.GetString451() },
            { StringTable.GetString452(), StringTable.GetString453() },
            { StringTable.GetString454(), StringTable.GetString455() },
            { StringTable.GetString456(), StringTable.GetString457() },
            { StringTable.GetString458(), StringTable.GetString459() },
            { StringTable.GetString460(), StringTable.GetString461() },
            { StringTable.GetString462(), StringTable.GetString463() },
            { StringTable.GetString464(), StringTable.GetString465() },
            { StringTable.GetString466(), StringTable.GetString467() },
            { StringTable.GetString468(), StringTable.GetString469() },
            { StringTable.GetString470(), StringTable.GetString471() },
            { StringTable.GetString472(), StringTable.GetString473() },
            { StringTable.GetString474(), StringTable.GetString475() },
            { StringTable.GetString476(), StringTable.GetString477() },
            { StringTable.GetString478(), StringTable.GetString479() },
            { StringTable.GetString480(), StringTable.GetString481() },
            { StringTable.GetString482(), StringTable.GetString483() },
            { StringTable.GetString484(), StringTable.GetString485() },
            { StringTable.GetString486(), StringTable.GetString487() },
            { StringTable.GetString488(), StringTable.GetString489() },
            { StringTable.GetString490(), StringTable.GetString491() },
            { StringTable.GetString492(), StringTable.GetString493() },
            { StringTable.GetString494(), StringTable.GetString495() },
            { StringTable.GetString496(), StringTable.GetString497() },
            { StringTable.GetString498(), StringTable.GetString499() },
            { StringTable.GetString500(), StringTable.GetString501() },
            { StringTable.GetString502(), StringTable.GetString503() },
            { StringTable.GetString504(), StringTable.GetString505() },
            { StringTable.GetString506(), StringTable.GetString507() },
            { StringTable.GetString508(), StringTable.GetString509() },
            { StringTable.GetString510(), StringTable.GetString511() },
            { StringTable.GetString512(), StringTable.GetString513() },
            { StringTable.GetString514(), StringTable.GetString515() },
            { StringTable.GetString516(), StringTable.GetString517() },
            { StringTable.GetString518(), StringTable.GetString519() },
            { StringTable.GetString520(), StringTable.GetString521() },
            { StringTable.GetString522(), StringTable.GetString523() },
            { StringTable.GetString524(), StringTable.GetString525() },
            { StringTable.GetString526(), StringTable.GetString527() },
            { StringTable.GetString528(), StringTable.GetString529() },
            { StringTable.GetString530(), StringTable.GetString155() },
            { StringTable.GetString531(), StringTable.GetString532() },
            { StringTable.GetString533(), StringTable.GetString534() },
            { StringTable.GetString535(), StringTable.GetString534() },
            { StringTable.GetString536(), StringTable.GetString537() },
            { StringTable.GetString538(), StringTable.GetString539() },
            { StringTable.GetString540(), StringTable.GetString541() },
            { StringTable.GetString542(), StringTable.GetString543() },
            { StringTable.GetString544(), StringTable.GetString545() },
            { StringTable.GetString546(), StringTable.GetString547() },
            { StringTable.GetString548(), StringTable.GetString549() },
            { StringTable.GetString550(), StringTable.GetString551() },
            { StringTable.GetString552(), StringTable.GetString553() },
            { StringTable.GetString554(), StringTable.GetString555() },
            { StringTable.GetString556(), StringTable.GetString557() },
            { StringTable.GetString558(), StringTable.GetString559() },
            { StringTable.GetString560(), StringTable.GetString561() },
            { StringTable.GetString562(), StringTable.GetString563() },
            { StringTable.GetString564(), StringTable.GetString563() },
            { StringTable.GetString565(), StringTable.GetString566() },
            { StringTable.GetString567(), StringTable.GetString568() },
            { StringTable.GetString569(), StringTable.GetString570() },
            { StringTable.GetString571(), StringTable.GetString572() },
            { StringTable.GetString573(), StringTable.GetString574() },
            { StringTable.GetString575(), StringTable.GetString576() },
            { StringTable.GetString577(), StringTable.GetString578() },
            { StringTable.GetString579(), StringTable.GetString580() },
            { StringTable.GetString581(), StringTable.GetString582() },
            { StringTable.GetString583(), StringTable.GetString584() },
            { StringTable.GetString585(), StringTable.GetString586() },
            { StringTable.GetString587(), StringTable.GetString588() },
            { StringTable.GetString589(), StringTable.GetString590() },
            { StringTable.GetString591(), StringTable.GetString592() },
            { StringTable.GetString593(), StringTable.GetString594() },
            { StringTable.GetString595(), StringTable.GetString596() },
            { StringTable.GetString597(), StringTable.GetString598() },
            { StringTable.GetString599(), StringTable.GetString600() },
            { StringTable.GetString601(), StringTable.GetString602() },
            { StringTable.GetString603(), StringTable.GetString604() },
            { StringTable.GetString605(), StringTable.GetString606() },
            { StringTable.GetString607(), StringTable.GetString608() },
            { StringTable.GetString609(), StringTable.GetString610() },
            { StringTable.GetString611(), StringTable.GetString612() },
            { StringTable.GetString613(), StringTable.GetString614() },
            { StringTable.GetString615(), StringTable.GetString616() },
            { StringTable.GetString617(), StringTable.GetString618() },
            { StringTable.GetString619(), StringTable.GetString620() },
            { StringTable.GetString621(), StringTable.GetString622() },
            { StringTable.GetString623(), StringTable.GetString624() },
            { StringTable.GetString625(), StringTable.GetString626() },
            { StringTable.GetString627(), StringTable.GetString628() },
            { StringTable.GetString629(), StringTable.GetString630() },
            { StringTable.GetString631(), StringTable.GetString632() },
            { StringTable.GetString633(), StringTable.GetString634() },
            { StringTable.GetString635(), StringTable.GetString636() },
            { StringTable.GetString637(), StringTable.GetString638() },
            { StringTable.GetString639(), StringTable.GetString640() },
            { StringTable.GetString641(), StringTable.GetString642() },
            { StringTable.GetString643(), StringTable.GetString644() },
            { StringTable.GetString645(), StringTable.GetString646() },
            { StringTable.GetString647(), StringTable.GetString648() },
            { StringTable.GetString649(), StringTable.GetString650() },
            { StringTable.GetString651(), StringTable.GetString652() },
            { StringTable.GetString653(), StringTable.GetString654() },
            { StringTable.GetString655(), StringTable.GetString656() },
            { StringTable.GetString657(), StringTable.GetString658() },
            { StringTable.GetString659(), StringTable.GetString660() },
            { StringTable.GetString661(), StringTable.GetString662() },
            { StringTable.GetString663(), StringTable.GetString664() },
            { StringTable.GetString665(), StringTable.GetString666() },
            { StringTable.GetString667(), StringTable.GetString668() },
            { StringTable.GetString669(), StringTable.GetString670() },
            { StringTable.GetString671(), StringTable.GetString672() },
            { StringTable.GetString673(), StringTable.GetString674() },
            { StringTable.GetString675(), StringTable.GetString674() },
            { StringTable.GetString676(), StringTable.GetString677() },
            { StringTable.GetString678(), StringTable.GetString679() },
            { StringTable.GetString680(), StringTable.GetString681() },
            { StringTable.GetString682(), StringTable.GetString683() },
            { StringTable.GetString684(), StringTable.GetString685() },
            { StringTable.GetString686(), StringTable.GetString687() },
            { StringTable.GetString688(), StringTable.GetString689() },
            { StringTable.GetString690(), StringTable.GetString691() },
            { StringTable.GetString692(), StringTable.GetString693() },
            { StringTable.GetString694(), StringTable.GetString695() },
            { StringTable.GetString696(), StringTable.GetString697() },
            { StringTable.GetString698(), StringTable.GetString699() },
            { StringTable.GetString700(), StringTable.GetString701() },
            { StringTable.GetString702(), StringTable.GetString703() },
            { StringTable.GetString704(), StringTable.GetString703() },
            { StringTable.GetString705(), StringTable.GetString703() },
            { StringTable.GetString706(), StringTable.GetString707() },
            { StringTable.GetString708(), StringTable.GetString707() },
            { StringTable.GetString709(), StringTable.GetString710() },
            { StringTable.GetString711(), StringTable.GetString712() },
            { StringTable.GetString713(), StringTable.GetString714() },
            { StringTable.GetString715(), StringTable.GetString716() },
            { StringTable.GetString717(), StringTable.GetString718() },
            { StringTable.GetString719(), StringTable.GetString720() },
            { StringTable.GetString721(), StringTable.GetString722() },
            { StringTable.GetString723(), StringTable.GetString724() },
            { StringTable.GetString725(), StringTable.GetString726() },
            { StringTable.GetString727(), StringTable.GetString728() },
            { StringTable.GetString729(), StringTable.GetString730() },
            { StringTable.GetString731(), StringTable.GetString732() },
            { StringTable.GetString733(), StringTable.GetString734() },
            { StringTable.GetString735(), StringTable.GetString736() },
            { StringTable.GetString737(), StringTable.GetString738() },
            { StringTable.GetString739(), StringTable.GetString740() },
            { StringTable.GetString741(), StringTable.GetString167() },
            { StringTable.GetString742(), StringTable.GetString743() },
            { StringTable.GetString744(), StringTable.GetString745() },
            { StringTable.GetString746(), StringTable.GetString745() },
            { StringTable.GetString747(), StringTable.GetString748() },
            { StringTable.LookupString749(), StringTable.LookupString750() },
            { StringTable.LookupString751(), StringTable.LookupString752() },
            { StringTable.LookupString753(), StringTable.LookupString754() },
            { StringTable.LookupString755(), StringTable.LookupString756() },
            { StringTable.LookupString757(), StringTable.LookupString758() },
            { StringTable.LookupString759(), StringTable.LookupString760() },
            { StringTable.LookupString761(), StringTable.LookupString762() },
            { StringTable.LookupString763(), StringTable.LookupString764() },
            { StringTable.LookupString765(), StringTable.LookupString766() },
            { StringTable.LookupString767(), StringTable.LookupString768() },
            { StringTable.LookupString769(), StringTable.LookupString770() },
            { StringTable.LookupString771(), StringTable.LookupString772() },
            { StringTable.LookupString773(), StringTable.LookupString774() },
            { StringTable.LookupString775(), StringTable.LookupString776() },
            { StringTable.LookupString777(), StringTable.LookupString778() },
            { StringTable.LookupString779(), StringTable.LookupString780() },
            { StringTable.LookupString781(), StringTable.LookupString782() },
            { StringTable.LookupString783(), StringTable.LookupString784() },
            { StringTable.LookupString785(), StringTable.LookupString786() },
            { StringTable.LookupString787(), StringTable.LookupString788() },
            { StringTable.LookupString789(), StringTable.LookupString790() },
            { StringTable.LookupString791(), StringTable.LookupString792() },
            { StringTable.LookupString793(), StringTable.LookupString794() },
            { StringTable.LookupString795(), StringTable.LookupString796() },
            { StringTable.LookupString797(), StringTable.LookupString798() },
            { StringTable.LookupString799(), StringTable.LookupString800() },
            { StringTable.LookupString801(), StringTable.LookupString802() },
            { StringTable.LookupString803(), StringTable.LookupString782() },
            { StringTable.LookupString804(), StringTable.LookupString805() },
            { StringTable.LookupString806(), StringTable.LookupString786() },
            { StringTable.LookupString807(), StringTable.LookupString788() },
            { StringTable.LookupString808(), StringTable.LookupString790() },
            { StringTable.LookupString809(), StringTable.LookupString810() },
            { StringTable.LookupString811(), StringTable.LookupString800() },
            { StringTable.LookupString812(), StringTable.LookupString792() },
            { StringTable.LookupString813(), StringTable.LookupString794() },
            { StringTable.LookupString814(), StringTable.LookupString798() },
            { StringTable.LookupString815(), StringTable.LookupString796() },
            { StringTable.LookupString816(), StringTable.LookupString817() },
            { StringTable.LookupString818(), StringTable.LookupString819() },
            { StringTable.LookupString820(), StringTable.LookupString821() },
            { StringTable.LookupString822(), StringTable.LookupString823() },
            { StringTable.LookupString824(), StringTable.LookupString825() },
            { StringTable.LookupString826(), StringTable.LookupString827() },
            { StringTable.LookupString828(), StringTable.LookupString829() },
            { StringTable.LookupString830(), StringTable.LookupString829() },
            { StringTable.LookupString831(), StringTable.LookupString832() },
            { StringTable.LookupString833(), StringTable.LookupString834() },
            { StringTable.LookupString835(), StringTable.LookupString836() },
            { StringTable.LookupString837(), StringTable.LookupString838() },
            { StringTable.LookupString839(), StringTable.LookupString840() },
            { StringTable.LookupString841(), StringTable.LookupString842() },
            { StringTable.LookupString843(), StringTable.LookupString844() },
            { StringTable.LookupString845(), StringTable.LookupString846() },
            { StringTable.LookupString847(), StringTable.LookupString848() },
            { StringTable.LookupString849(), StringTable.LookupString850() },
            { StringTable.LookupString851(), StringTable.LookupString852() },
            { StringTable.LookupString853(), StringTable.LookupString854() },
            { StringTable.LookupString855(), StringTable.LookupString856() },
            { StringTable.LookupString857(), StringTable.LookupString858() },
            { StringTable.LookupString859(), StringTable.LookupString860() },
            { StringTable.LookupString861(), StringTable.LookupString862() },
            { StringTable.LookupString863(), StringTable.LookupString864() },
            { StringTable.LookupString865(), StringTable.LookupString866() },
            { StringTable.LookupString867(), StringTable.LookupString868() },
            { StringTable.LookupString869(), StringTable.LookupString870() },
            { StringTable.LookupString871(), StringTable.LookupString872() },
            { StringTable.LookupString873(), StringTable.LookupString874() },
            { StringTable.LookupString875(), StringTable.LookupString876() },
            { StringTable.LookupString877(), StringTable.LookupString878() },
            { StringTable.LookupString879(), StringTable.LookupString880() },
            { StringTable.LookupString881(), StringTable.LookupString882() },
            { StringTable.LookupString883(), StringTable.LookupString884() },
            { StringTable.LookupString885(), StringTable.LookupString886() },
            { StringTable.LookupString887(), StringTable.LookupString888() },
            { StringTable.LookupString889(), StringTable.LookupString890() },
            { StringTable.LookupString891(), StringTable.LookupString892() },
            { StringTable.LookupString893(), StringTable.LookupString894() },
            { StringTable.LookupString895(), StringTable.LookupString896() },
            { StringTable.LookupString897(), StringTable.LookupString898() },
            { StringTable.LookupString899(), StringTable.LookupString900() },
            { StringTable.LookupString901(), StringTable.LookupString902() },
            { StringTable.LookupString903(), StringTable.LookupString902() },
            { StringTable.LookupString904(), StringTable.LookupString902() },
            { StringTable.LookupString905(), StringTable.LookupString902() },
            { StringTable.LookupString906(), StringTable.LookupString902() },
            { StringTable.LookupString907(), StringTable.LookupString902() },
            { StringTable.LookupString908(), StringTable.LookupString902() },
            { StringTable.LookupString909(), StringTable.LookupString902() },
            { StringTable.LookupString910(), StringTable.LookupString902() },
            { StringTable.LookupString911(), StringTable.LookupString902() },
            { StringTable.LookupString912(), StringTable.LookupString902() },
            { StringTable.LookupString913(), StringTable.LookupString902() },
            { StringTable.LookupString914(), StringTable.LookupString902() },
            { StringTable.LookupString915(), StringTable.LookupString902() },
            { StringTable.LookupString916(), StringTable.LookupString917() },
            { StringTable.LookupString918(), StringTable.LookupString917() },
            { StringTable.LookupString919(), StringTable.LookupString917() },
            { StringTable.LookupString920(), StringTable.LookupString921() },
            { StringTable.LookupString922(), StringTable.LookupString923() },
            { StringTable.LookupString924(), StringTable.LookupString923() },
            { StringTable.LookupString925(), StringTable.LookupString926() },
            { StringTable.LookupString927(), StringTable.LookupString926() },
            { StringTable.LookupString928(), StringTable.LookupString926() },
            { StringTable.LookupString929(), StringTable.LookupString926() },
            { StringTable.LookupString930(), StringTable.LookupString931() },
            { StringTable.LookupString932(), StringTable.LookupString931() },
            { StringTable.LookupString933(), StringTable.LookupString934() },
            { StringTable.LookupString935(), StringTable.LookupString934() },
            { StringTable.LookupString936(), StringTable.GetString473() },
            { StringTable.LookupString937(), StringTable.GetString473() },
            { StringTable.LookupString938(), StringTable.GetString473() },
            { StringTable.LookupString939(), StringTable.LookupString940() },
            { StringTable.LookupString941(), StringTable.LookupString940() },
            { StringTable.LookupString942(), StringTable.LookupString940() },
            { StringTable.LookupString943(), StringTable.LookupString944() },
            { StringTable.LookupString945(), StringTable.LookupString944() },
            { StringTable.LookupString946(), StringTable.LookupString944() },
            { StringTable.LookupString947(), StringTable.LookupString948() },
            { StringTable.LookupString949(), StringTable.LookupString948() },
            { StringTable.LookupString950(), StringTable.LookupString948() },
            { StringTable.LookupString951(), StringTable.LookupString952() },
            { StringTable.LookupString953(), StringTable.LookupString952() },
            { StringTable.LookupString954(), StringTable.LookupString952() },
            { StringTable.LookupString955(), StringTable.LookupString952() },
            { StringTable.LookupString956(), StringTable.LookupString957() },
            { StringTable.LookupString958(), StringTable.LookupString957() },
            { StringTable.LookupString959(), StringTable.LookupString957() },
            { StringTable.LookupString960(), StringTable.LookupString961() },
            { StringTable.LookupString962(), StringTable.LookupString961() },
            { StringTable.LookupString963(), StringTable.LookupString961() },
            { StringTable.LookupString964(), StringTable.LookupString965() },
            { StringTable.LookupString966(), StringTable.LookupString965() },
            { StringTable.LookupString967(), StringTable.LookupString965() },
            { StringTable.LookupString968(), StringTable.LookupString969() },
            { StringTable.LookupString970(), StringTable.LookupString969() },
            { StringTable.LookupString971(), StringTable.LookupString969() },
            { StringTable.LookupString972(), StringTable.LookupString973() },
            { StringTable.LookupString974(), StringTable.LookupString973() },
            { StringTable.LookupString975(), StringTable.LookupString976() },
            { StringTable.LookupString977(), StringTable.LookupString978() },
            { StringTable.LookupString979(), StringTable.LookupString978() },
            { StringTable.LookupString980(), StringTable.LookupString978() },
            { StringTable.LookupString981(), StringTable.LookupString978() },
            { StringTable.LookupString982(), StringTable.LookupString978() },
            { StringTable.LookupString983(), StringTable.LookupString984() },
            { StringTable.LookupString985(), StringTable.LookupString984() },
            { StringTable.LookupString986(), StringTable.LookupString984() },
            { StringTable.LookupString987(), StringTable.LookupString984() },
            { StringTable.LookupString988(), StringTable.LookupString984() },
            { StringTable.LookupString989(), StringTable.LookupString990() },
            { StringTable.LookupString991(), StringTable.LookupString990() },
            { StringTable.LookupString992(), StringTable.LookupString990() },
            { StringTable.LookupString993(), StringTable.LookupString990() },
            { StringTable.LookupString994(), StringTable.LookupString990() },
            { StringTable.LookupString995(), StringTable.LookupString996() },
            { StringTable.LookupString997(), StringTable.LookupString996() },
            { StringTable.LookupString998(), StringTable.LookupString996() },
            { StringTable.LookupString999(), StringTable.LookupString996() },
            { StringTable.LookupString1000(), StringTable.LookupString1001() },
            { StringTable.LookupString1002(), StringTable.LookupString1001() },
            { StringTable.LookupString1003(), StringTable.LookupString1001() },
            { StringTable.LookupString1004(), StringTable.LookupString1001() },
            { StringTable.LookupString1005(), StringTable.LookupString1006() },
            { StringTable.LookupString1007(), StringTable.LookupString1006() },
            { StringTable.LookupString1008(), StringTable.LookupString1006() },
            { StringTable.LookupString1009(), StringTable.LookupString1006() },
            { StringTable.LookupString1010(), StringTable.LookupString1011() },
            { StringTable.LookupString1012(), StringTable.LookupString1011() },
            { StringTable.LookupString1013(), StringTable.LookupString1014() },
            { StringTable.LookupString1015(), StringTable.LookupString1014() },
            { StringTable.LookupString1016(), StringTable.LookupString1014() },
            { StringTable.LookupString1017(), StringTable.LookupString1014() },
            { StringTable.LookupString1018(), StringTable.LookupString1019() },
            { StringTable.LookupString1020(), StringTable.LookupString1019() },
            { StringTable.LookupString1021(), StringTable.LookupString1019() },
            { StringTable.LookupString1022(), StringTable.LookupString1023() },
            { StringTable.LookupString1024(), StringTable.LookupString1023() },
            { StringTable.LookupString1025(), StringTable.GetString157() },
            { StringTable.LookupString1026(), StringTable.GetString157() },
            { StringTable.LookupString1027(), StringTable.GetString157() },
            { StringTable.LookupString1028(), StringTable.LookupString1029() },
            { StringTable.LookupString1030(), StringTable.LookupString1029() },
            { StringTable.LookupString1031(), StringTable.GetString487() },
            { StringTable.LookupString1032(), StringTable.GetString487() },
            { StringTable.LookupString1033(), StringTable.GetString487() },
            { StringTable.LookupString1034(), StringTable.LookupString1035() },
            { StringTable.LookupString1036(), StringTable.LookupString1035() },
            { StringTable.LookupString1037(), StringTable.LookupString1038() },
            { StringTable.LookupString1039(), StringTable.LookupString1038() },
            { StringTable.LookupString1040(), StringTable.LookupString1038() },
            { StringTable.LookupString1041(), StringTable.LookupString1042() },
            { StringTable.LookupString1043(), StringTable.LookupString1044() },
            { StringTable.LookupString1045(), StringTable.LookupString1044() },
            { StringTable.LookupString1046(), StringTable.LookupString1044() },
            { StringTable.LookupString1047(), StringTable.LookupString1048() },
            { StringTable.LookupString1049(), StringTable.LookupString1048() },
            { StringTable.LookupString1050(), StringTable.LookupString1048() },
            { StringTable.LookupString1051(), StringTable.GetString620() },
            { StringTable.LookupString1052(), StringTable.GetString620() },
            { StringTable.LookupString1053(), StringTable.LookupString1054() },
            { StringTable.LookupString1055(), StringTable.LookupString1054() },
            { StringTable.LookupString1056(), StringTable.LookupString1054() },
            { StringTable.LookupString1057(), StringTable.LookupString1058() },
            { StringTable.LookupString1059(), StringTable.LookupString1058() },
            { StringTable.LookupString1060(), StringTable.LookupString1058() },
            { StringTable.LookupString1061(), StringTable.LookupString1062() },
            { StringTable.LookupString1063(), StringTable.LookupString1062() },
            { StringTable.LookupString1064(), StringTable.LookupString1065() },
            { StringTable.LookupString1066(), StringTable.LookupString1065() },
            { StringTable.LookupString1067(), StringTable.LookupString1065() },
            { StringTable.LookupString1068(), StringTable.LookupString1069() },
            { StringTable.LookupString1070(), StringTable.LookupString1069() },
            { StringTable.LookupString1071(), StringTable.LookupString1072() },
            { StringTable.LookupString1073(), StringTable.LookupString1072() },
            { StringTable.LookupString1074(), StringTable.LookupString1075() },
            { StringTable.LookupString1076(), StringTable.LookupString1075() },
            { StringTable.LookupString1077(), StringTable.LookupString1075() },
            { StringTable.LookupString1078(), StringTable.LookupString1075() },
            { StringTable.LookupString1079(), StringTable.LookupString1075() },
            { StringTable.LookupString1080(), StringTable.LookupString1081() },
            { StringTable.LookupString1082(), StringTable.LookupString1081() },
            { StringTable.LookupString1083(), StringTable.LookupString1084() },
            { StringTable.LookupString1085(), StringTable.LookupString1084() },
            { StringTable.LookupString1086(), StringTable.LookupString1087() },
            { StringTable.LookupString1088(), StringTable.LookupString1089() },
            { StringTable.LookupString1090(), StringTable.LookupString1089() },
            { StringTable.LookupString1091(), StringTable.LookupString1092() },
            { StringTable.LookupString1093(), StringTable.LookupString1094() },
            { StringTable.LookupString1095(), StringTable.LookupString1094() },
            { StringTable.LookupString1096(), StringTable.GetString157() },
            { StringTable.LookupString1097(), StringTable.GetString157() },
            { StringTable.LookupString1098(), StringTable.LookupString829() },
            { StringTable.LookupString1099(), StringTable.LookupString829() },
            { StringTable.LookupString1100(), StringTable.LookupString829() },
            { StringTable.LookupString1101(), StringTable.LookupString1102() },
            { StringTable.LookupString1103(), StringTable.LookupString1102() },
            { StringTable.LookupString1104(), StringTable.LookupString1102() },
            { StringTable.LookupString1105(), StringTable.LookupString1102() },
            { StringTable.LookupString1106(), StringTable.LookupString1107() },
            { StringTable.LookupString1108(), StringTable.LookupString1107() },
            { StringTable.LookupString1109(), StringTable.LookupString1107() },
            { StringTable.LookupString1110(), StringTable.GetString534() },
            { StringTable.LookupString1111(), StringTable.GetString534() },
            { StringTable.LookupString1112(), StringTable.LookupString1113() },
            { StringTable.LookupString1114(), StringTable.LookupString1115() },
            { StringTable.LookupString1116(), StringTable.GetCachedString1117() },
            { StringTable.GetCachedString1118(), StringTable.GetString515() },
            { StringTable.GetCachedString1119(), StringTable.GetCachedString1120() },
            { StringTable.GetCachedString1121(), StringTable.GetCachedString1120() },
            { StringTable.GetCachedString1122(), StringTable.GetCachedString1123() },
            { StringTable.GetCachedString1124(), StringTable.GetCachedString1125() },
            { StringTable.GetCachedString1126(), StringTable.GetCachedString1127() },
            { StringTable.GetCachedString1128(), StringTable.GetCachedString1129() },
            { StringTable.GetCachedString1130(), StringTable.GetCachedString1131() },
            { StringTable.GetCachedString1132(), StringTable.GetCachedString1133() },
            { StringTable.GetCachedString1134(), StringTable.GetCachedString1135() },
            { StringTable.GetCachedString1136(), StringTable.LookupString931() },
            { StringTable.GetCachedString1137(), StringTable.LookupString931() }
        };

        /// <summary>
        /// Second phrase table, also case-insensitive, with the same duplicate-key rule for its
        /// initializer. It is applied after all regex rules, so its entries only yield suggestions
        /// over text that no earlier pass has claimed. EnsureLoaded never changes it.
        /// </summary>
        public static readonly Dictionary<string, string> ExtraReplacements = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { StringTable.GetCachedString1138(), StringTable.GetCachedString1139() },
            { StringTable.GetCachedString1140(), StringTable.GetCachedString1139() },
            { StringTable.GetCachedString1141(), StringTable.GetCachedString1139() },
            { StringTable.GetCachedString1142(), StringTable.GetCachedString1143() },
            { StringTable.GetCachedString1144(), StringTable.GetCachedString1143() },
            { StringTable.GetCachedString1145(), StringTable.GetCachedString1143() },
            { StringTable.GetCachedString1146(), StringTable.GetCachedString1147() },
            { StringTable.GetCachedString1148(), StringTable.GetCachedString1147() },
            { StringTable.GetCachedString1149(), StringTable.GetCachedString1147() },
            { StringTable.GetCachedString1150(), StringTable.GetCachedString1151() },
            { StringTable.GetCachedString1152(), StringTable.GetCachedString1151() },
            { StringTable.GetCachedString1153(), StringTable.GetCachedString1154() },
            { StringTable.GetCachedString1155(), StringTable.GetCachedString1154() },
            { StringTable.GetCachedString1156(), StringTable.GetCachedString1157() },
            { StringTable.GetCachedString1158(), StringTable.GetCachedString1159() },
            { StringTable.GetCachedString1160(), StringTable.GetCachedString1159() },
            { StringTable.GetCachedString1161(), StringTable.GetCachedString1157() },
            { StringTable.GetCachedString1162(), StringTable.GetCachedString1157() },
            { StringTable.GetCachedString1163(), StringTable.GetCachedString1164() },
            { StringTable.GetCachedString1165(), StringTable.GetCachedString1166() },
            { StringTable.GetCachedString1167(), StringTable.GetCachedString1166() },
            { StringTable.GetCachedString1168(), StringTable.GetCachedString1169() },
            { StringTable.GetCachedString1170(), StringTable.GetCachedString1169() },
            { StringTable.GetCachedString1171(), StringTable.GetCachedString1172() },
            { StringTable.GetCachedString1173(), StringTable.GetCachedString1174() },
            { StringTable.GetCachedString1175(), StringTable.GetCachedString1174() },
            { StringTable.GetCachedString1176(), StringTable.GetCachedString1174() },
            { StringTable.GetCachedString1177(), StringTable.GetCachedString1174() },
            { StringTable.GetCachedString1178(), StringTable.GetCachedString1179() },
            { StringTable.GetCachedString1180(), StringTable.GetCachedString1179() },
            { StringTable.GetCachedString1181(), StringTable.GetCachedString1179() },
            { StringTable.GetCachedString1182(), StringTable.GetCachedString1179() },
            { StringTable.GetCachedString1183(), StringTable.GetCachedString1179() },
            { StringTable.GetCachedString1184(), StringTable.GetCachedString1185() },
            { StringTable.GetCachedString1186(), StringTable.GetCachedString1185() },
            { StringTable.GetCachedString1187(), StringTable.GetCachedString1185() },
            { StringTable.GetCachedString1188(), StringTable.GetCachedString1189() },
            { StringTable.GetCachedString1190(), StringTable.GetCachedString1189() },
            { StringTable.GetCachedString1191(), StringTable.GetCachedString1192() },
            { StringTable.GetCachedString1193(), StringTable.GetCachedString1192() },
            { StringTable.GetCachedString1194(), StringTable.GetCachedString1195() },
            { StringTable.GetCachedString1196(), StringTable.GetCachedString1195() },
            { StringTable.GetCachedString1197(), StringTable.GetCachedString1195() },
            { StringTable.GetCachedString1198(), StringTable.GetCachedString1199() },
            { StringTable.GetCachedString1200(), StringTable.GetCachedString1199() },
            { StringTable.GetCachedString1201(), StringTable.GetCachedString1199() },
            { StringTable.GetCachedString1202(), StringTable.GetCachedString1199() },
            { StringTable.GetCachedString1203(), StringTable.GetCachedString1199() },
            { StringTable.GetCachedString1204(), StringTable.GetCachedString1205() },
            { StringTable.GetCachedString1206(), StringTable.GetCachedString1207() },
            { StringTable.GetCachedString1208(), StringTable.GetCachedString1209() },
            { StringTable.GetCachedString1210(), StringTable.GetCachedString1211() },
            { StringTable.GetCachedString1212(), StringTable.LookupString819() },
            { StringTable.GetCachedString1213(), StringTable.GetCachedString1214() },
            { StringTable.GetCachedString1215(), StringTable.GetCachedString1216() },
            { StringTable.GetCachedString1217(), StringTable.GetCachedString1218() },
            { StringTable.GetCachedString1219(), StringTable.GetCachedString1220() },
            { StringTable.GetCachedString1221(), StringTable.GetCachedString1222() },
            { StringTable.GetCachedString1223(), StringTable.GetCachedString1224() },
            { StringTable.GetCachedString1225(), StringTable.GetCachedString1226() },
            { StringTable.GetCachedString1227(), StringTable.GetCachedString1228() },
            { StringTable.GetCachedString1229(), StringTable.GetCachedString1230() },
            { StringTable.GetCachedString1231(), StringTable.GetCachedString1232() },
            { StringTable.GetCachedString1233(), StringTable.GetCachedString1234() },
            { StringTable.GetCachedString1235(), StringTable.GetCachedString1236() },
            { StringTable.GetCachedString1237(), StringTable.GetCachedString1236() },
            { StringTable.GetCachedString1238(), StringTable.GetCachedString1236() },
            { StringTable.GetCachedString1239(), StringTable.GetCachedString1240() },
            { StringTable.GetCachedString1241(), StringTable.GetCachedString1242() },
            { StringTable.GetCachedString1243(), StringTable.GetCachedString1242() },
            { StringTable.GetCachedString1244(), StringTable.GetCachedString1245() },
            { StringTable.GetCachedString1246(), StringTable.GetCachedString1245() },
            { StringTable.GetCachedString1247(), StringTable.GetCachedString1245() },
            { StringTable.GetCachedString1248(), StringTable.GetCachedString1249() },
            { StringTable.GetCachedString1250(), StringTable.GetCachedString1249() },
            { StringTable.GetCachedString1251(), StringTable.GetCachedString1249() },
            { StringTable.GetCachedString1252(), StringTable.GetCachedString1253() },
            { StringTable.GetCachedString1254(), StringTable.GetCachedString1253() },
            { StringTable.GetCachedString1255(), StringTable.GetCachedString1253() },
            { StringTable.GetCachedString1256(), StringTable.GetCachedString1257() },
            { StringTable.GetCachedString1258(), StringTable.GetCachedString1257() },
            { StringTable.GetCachedString1259(), StringTable.GetCachedString1257() },
            { StringTable.GetCachedString1260(), StringTable.GetCachedString1261() },
            { StringTable.GetCachedString1262(), StringTable.GetCachedString1263() },
            { StringTable.GetCachedString1264(), StringTable.GetCachedString1265() },
            { StringTable.GetCachedString1266(), StringTable.GetCachedString1267() },
            { StringTable.GetCachedString1268(), StringTable.GetCachedString1269() },
            { StringTable.GetCachedString1270(), StringTable.GetCachedString1269() },
            { StringTable.GetCachedString1271(), StringTable.GetCachedString1272() },
            { StringTable.GetCachedString1273(), StringTable.GetCachedString1272() },
            { StringTable.GetCachedString1274(), StringTable.GetCachedString1272() },
            { StringTable.GetCachedString1275(), StringTable.GetCachedString1276() },
            { StringTable.GetCachedString1277(), StringTable.GetCachedString1276() },
            { StringTable.GetCachedString1278(), StringTable.GetCachedString1276() },
            { StringTable.GetCachedString1279(), StringTable.GetCachedString1280() },
            { StringTable.GetCachedString1281(), StringTable.GetCachedString1280() },
            { StringTable.GetCachedString1282(), StringTable.GetCachedString1283() },
            { StringTable.GetCachedString1284(), StringTable.GetCachedString1283() },
            { StringTable.GetCachedString1285(), StringTable.GetCachedString1286() },
            { StringTable.GetCachedString1287(), StringTable.GetCachedString1286() },
            { StringTable.GetCachedString1288(), StringTable.GetCachedString1289() },
            { StringTable.GetCachedString1290(), StringTable.GetCachedString1291() },
            { StringTable.GetCachedString1292(), StringTable.GetCachedString1291() },
            { StringTable.GetCachedString1293(), StringTable.GetCachedString1294() },
            { StringTable.GetCachedString1295(), StringTable.GetCachedString1294() },
            { StringTable.GetCachedString1296(), StringTable.GetCachedString1297() },
            { StringTable.GetCachedString1298(), StringTable.GetCachedString1297() },
            { StringTable.GetCachedString1299(), StringTable.GetCachedString1300() },
            { StringTable.GetCachedString1301(), StringTable.GetCachedString1300() },
            { StringTable.GetCachedString1302(), StringTable.GetCachedString1303() },
            { StringTable.GetCachedString1304(), StringTable.GetCachedString1303() },
            { StringTable.GetCachedString1305(), StringTable.GetCachedString1306() },
            { StringTable.GetCachedString1307(), StringTable.GetCachedString1306() },
            { StringTable.GetCachedString1308(), StringTable.GetCachedString1309() },
            { StringTable.GetCachedString1310(), StringTable.GetCachedString1309() },
            { StringTable.GetCachedString1311(), StringTable.GetCachedString1312() },
            { StringTable.GetCachedString1313(), StringTable.GetCachedString1314() },
            { StringTable.GetCachedString1315(), StringTable.GetCachedString1316() },
            { StringTable.GetCachedString1317(), StringTable.GetCachedString1316() },
            { StringTable.GetCachedString1318(), StringTable.GetCachedString1319() },
            { StringTable.GetCachedString1320(), StringTable.GetCachedString1319() },
            { StringTable.GetCachedString1321(), StringTable.GetString211() },
            { StringTable.GetCachedString1322(), StringTable.GetCachedString1323() },
            { StringTable.GetCachedString1324(), StringTable.GetCachedString1323() },
            { StringTable.GetCachedString1325(), StringTable.GetCachedString1323() },
            { StringTable.GetCachedString1326(), StringTable.GetCachedString1327() },
            { StringTable.GetCachedString1328(), StringTable.GetCachedString1327() },
            { StringTable.GetCachedString1329(), StringTable.GetCachedString1330() },
            { StringTable.GetCachedString1331(), StringTable.GetCachedString1332() },
            { StringTable.GetCachedString1333(), StringTable.GetCachedString1332() },
            { StringTable.GetCachedString1334(), StringTable.GetCachedString1335() },
            { StringTable.GetCachedString1336(), StringTable.GetCachedString1335() },
            { StringTable.GetCachedString1337(), StringTable.GetCachedString1338() },
            { StringTable.GetCachedString1339(), StringTable.GetString519() },
            { StringTable.GetCachedString1340(), StringTable.GetString521() },
            { StringTable.GetCachedString1341(), StringTable.GetCachedString1342() },
            { StringTable.GetCachedString1343(), StringTable.GetCachedString1342() },
            { StringTable.GetCachedString1344(), StringTable.GetCachedString1345() },
            { StringTable.GetCachedString1346(), StringTable.GetCachedString1345() },
            { StringTable.GetCachedString1347(), StringTable.GetCachedString1345() },
            { StringTable.GetCachedString1348(), StringTable.GetCachedString1349() },
            { StringTable.GetCachedString1350(), StringTable.GetCachedString1349() },
            { StringTable.GetCachedString1351(), StringTable.GetCachedString1352() },
            { StringTable.GetCachedString1353(), StringTable.GetCachedString1354() },
            { StringTable.GetCachedString1355(), StringTable.GetCachedString1245() },
            { StringTable.GetCachedString1356(), StringTable.GetCachedString1357() },
            { StringTable.GetCachedString1358(), StringTable.GetCachedString1357() },
            { StringTable.GetCachedString1359(), StringTable.GetCachedString1357() },
            { StringTable.GetCachedString1360(), StringTable.GetCachedString1361() },
            { StringTable.GetCachedString1362(), StringTable.GetCachedString1361() },
            { StringTable.GetCachedString1363(), StringTable.GetCachedString1364() },
            { StringTable.GetCachedString1365(), StringTable.GetCachedString1364() },
            { StringTable.GetCachedString1366(), StringTable.GetCachedString1367() },
            { StringTable.GetCachedString1368(), StringTable.GetCachedString1367() },
            { StringTable.GetCachedString1369(), StringTable.GetCachedString1370() },
            { StringTable.GetCachedString1371(), StringTable.GetCachedString1370() },
            { StringTable.GetCachedString1372(), StringTable.GetCachedString1373() },
            { StringTable.GetCachedString1374(), StringTable.GetCachedString1373() },
            { StringTable.GetCachedString1375(), StringTable.GetCachedString1376() },
            { StringTable.GetCachedString1377(), StringTable.GetCachedString1376() },
            { StringTable.GetCachedString1378(), StringTable.GetCachedString1379() },
            { StringTable.GetCachedString1380(), StringTable.GetCachedString1379() },
            { StringTable.GetCachedString1381(), StringTable.GetCachedString1382() },
            { StringTable.GetCachedString1383(), StringTable.GetCachedString1382() },
            { StringTable.GetCachedString1384(), StringTable.GetCachedString1385() },
            { StringTable.GetCachedString1386(), StringTable.GetCachedString1385() },
            { StringTable.GetCachedString1387(), StringTable.GetCachedString1388() },
            { StringTable.GetCachedString1389(), StringTable.GetCachedString1388() },
            { StringTable.GetCachedString1390(), StringTable.GetCachedString1388() },
            { StringTable.GetCachedString1391(), StringTable.GetCachedString1388() },
            { StringTable.GetCachedString1392(), StringTable.GetCachedString1393() },
            { StringTable.GetCachedString1394(), StringTable.GetCachedString1393() },
            { StringTable.GetCachedString1395(), StringTable.GetCachedString1393() },
            { StringTable.GetCachedString1396(), StringTable.GetCachedString1393() },
            { StringTable.GetCachedString1397(), StringTable.GetCachedString1393() },
            { StringTable.GetCachedString1398(), StringTable.GetCachedString1399() },
            { StringTable.GetCachedString1400(), StringTable.GetCachedString1399() },
            { StringTable.GetCachedString1401(), StringTable.GetCachedString1399() },
            { StringTable.GetCachedString1402(), StringTable.GetCachedString1399() },
            { StringTable.GetCachedString1403(), StringTable.GetCachedString1399() },
            { StringTable.GetCachedString1404(), StringTable.GetCachedString1405() },
            { StringTable.GetCachedString1406(), StringTable.GetCachedString1405() },
            { StringTable.GetCachedString1407(), StringTable.GetCachedString1405() },
            { StringTable.GetCachedString1408(), StringTable.GetCachedString1405() },
            { StringTable.GetCachedString1409(), StringTable.GetCachedString1405() },
            { StringTable.GetCachedString1410(), StringTable.GetCachedString1411() },
            { StringTable.GetCachedString1412(), StringTable.GetCachedString1413() },
            { StringTable.GetCachedString1414(), StringTable.GetCachedString1415() },
            { StringTable.GetCachedString1416(), StringTable.GetCachedString1417() },
            { StringTable.GetCachedString1418(), StringTable.GetCachedString1419() },
            { StringTable.GetCachedString1420(), StringTable.GetCachedString1421() },
            { StringTable.GetCachedString1422(), StringTable.GetCachedString1423() },
            { StringTable.GetCachedString1424(), StringTable.GetCachedString1425() },
            { StringTable.GetCachedString1426(), StringTable.GetCachedString1427() },
            { StringTable.GetCachedString1428(), StringTable.GetCachedString1429() },
            { StringTable.GetCachedString1430(), StringTable.GetCachedString1431() },
            { StringTable.GetCachedString1432(), StringTable.GetCachedString1433() },
            { StringTable.GetCachedString1434(), StringTable.GetCachedString1435() },
            { StringTable.GetCachedString1436(), StringTable.GetCachedString1437() },
            { StringTable.GetCachedString1438(), StringTable.GetCachedString1439() },
            { StringTable.GetCachedString1440(), StringTable.GetCachedString1441() },
            { StringTable.GetCachedString1442(), StringTable.GetCachedString1245() },
            { StringTable.GetCachedString1443(), StringTable.GetCachedString1444() },
            { StringTable.GetCachedString1445(), StringTable.GetCachedString1446() },
            { StringTable.GetCachedString1447(), StringTable.GetCachedString1448() },
            { StringTable.GetCachedString1449(), StringTable.GetCachedString1450() },
            { StringTable.GetCachedString1451(), StringTable.GetCachedString1207() },
            { StringTable.GetCachedString1452(), StringTable.GetCachedString1234() },
            { StringTable.GetCachedString1453(), StringTable.LookupString1107() },
            { StringTable.GetCachedString1454(), StringTable.LookupString1102() },
            { StringTable.GetCachedString1455(), StringTable.GetCachedString1133() },
            { StringTable.GetCachedString1456(), StringTable.LookupString1089() },
            { StringTable.GetCachedString1457(), StringTable.GetCachedString1458() },
            { StringTable.GetCachedString1459(), StringTable.GetCachedString1460() },
            { StringTable.GetCachedString1461(), StringTable.GetCachedString1462() },
            { StringTable.GetCachedString1463(), StringTable.GetCachedString1464() },
            { StringTable.GetCachedString1465(), StringTable.GetCachedString1466() },
            { StringTable.GetCachedString1467(), StringTable.GetCachedString1349() },
            { StringTable.GetCachedString1468(), StringTable.GetCachedString1469() },
            { StringTable.GetCachedString1470(), StringTable.GetCachedString1471() }
        };

        /// <summary>
        /// Adds optional entries from a file to TermReplacements and builds the two length-sorted
        /// lists. It may be called any number of times but does its work once per process. After
        /// that first run, Annotate reads only the sorted copies, so later edits to the file or to
        /// either dictionary are not seen.
        /// </summary>
        public static void EnsureLoaded() {
            // Fast path with no locking once loading has finished.
            if (_initialized) return;
            lock (_initLock) {
                // Second check inside the lock. A thread that waited while another thread finished
                // loading returns here instead of loading again.
                if (_initialized) return;
                
                // The empty catch swallows any exception from reading or parsing. A missing,
                // locked or malformed file leaves TermReplacements with its built-in entries plus
                // whatever was added before the failure, and the sorting below still runs.
                try {
                    // Roaming application-data folder of the current user. The folder and file
                    // names appended to it come from the string table.
                    string roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    string dictPath = Path.Combine(roaming, StringTable.GetString42(), StringTable.GetString43());
                    // With no file there are no extra entries, and control goes straight to the
                    // sorting step.
                    if (File.Exists(dictPath)) {
                        // The whole file is read as UTF-8 text and scanned with regular
                        // expressions rather than handed to a structured parser.
                        string jsContent = File.ReadAllText(dictPath, Encoding.UTF8);
                        // Singleline lets '.' in the pattern match line breaks, so one entry may
                        // span several lines of the file.
                        Regex entryRx = new Regex(StringTable.GetString44(), RegexOptions.Singleline);
                        // All entry matches are collected first and handled in file order. That
                        // order decides which entry wins when two entries list the same synonym.
                        MatchCollection entries = entryRx.Matches(jsContent);
                        
                        foreach (Match m in entries) {
                            // Only capture group 1 of each entry match is examined; text outside
                            // it is ignored.
                            string inner = m.Groups[1].Value;
                            
                            // Three separate searches in the entry text pick out its trigger, type
                            // and synonym list, each read from capture group 1. Each search can
                            // fail on its own, and all three run even when an earlier one fails.
                            Match triggerM = Regex.Match(inner, StringTable.GetString45());
                            Match typeM = Regex.Match(inner, StringTable.GetString46());
                            Match synonymsM = Regex.Match(inner, StringTable.GetString47());
                            
                            // Type defaults to 0 and stays 0 when the field is absent or TryParse
                            // fails (non-numeric text or a value beyond int range), so the check
                            // below rejects such entries.
                            int type = 0;
                            if (typeM.Success) {
                                int.TryParse(typeM.Groups[1].Value, out type);
                            }
                            
                            // Only entries whose type is exactly 2 and that have both a trigger
                            // and a synonym list are used; every other entry contributes nothing.
                            if (type == 2 && triggerM.Success && synonymsM.Success) {
                                // The trimmed trigger becomes the value, that is, the suggested
                                // wording, for every synonym in this entry.
                                string key = triggerM.Groups[1].Value.Trim();
                                string synonymsPart = synonymsM.Groups[1].Value;
                                
                                // Synonyms may be separated by commas or semicolons, and
                                // RemoveEmptyEntries drops empty pieces; for example "a,,b;" gives
                                // "a" and "b".
                                string[] parts = synonymsPart.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                                // Each synonym becomes its own key pointing at the same trigger,
                                // so one entry can add many keys.
                                foreach (string p in parts) {
                                    string word = p.Trim();
                                    // A piece that is only whitespace becomes empty after Trim and
                                    // is skipped. Every synonym is skipped when the trigger itself
                                    // is empty.
                                    if (!string.IsNullOrEmpty(word) && !string.IsNullOrEmpty(key)) {
                                        // Indexer assignment adds or overwrites. A synonym equal
                                        // to an existing key (ignoring case) replaces the built-in
                                        // suggestion, and a later file entry wins over an earlier
                                        // one for the same synonym.
                                        TermReplacements[word] = key;
                                    }
                                }
                            }
                        }
                    }
                } catch {}
                
                // Copies the dictionary's pairs, so Annotate iterates a private list that later
                // changes to TermReplacements cannot disturb.
                _origSorted = new List<KeyValuePair<string, string>>(TermReplacements);
                // Longest keys first, so a longer phrase claims its span before a shorter key
                // inside it can match there; a 12-character key is tried before a 5-character one.
                // List.Sort is not stable, so the order among keys of equal length is not fixed.
                _origSorted.Sort((first, second) => second.Key.Length.CompareTo(first.Key.Length));
                
                // ExtraReplacements gets the same copy and sort, so the last pass also tries
                // longer keys first.
                _relSorted = new List<KeyValuePair<string, string>>(ExtraReplacements);
                _relSorted.Sort((first, second) => second.Key.Length.CompareTo(first.Key.Length));
                
                // Set only after both lists have been assigned; every later call then returns at
                // the fast path.
                _initialized = true;
            }
        }

        /// <summary>
        /// Returns one string that describes every suggestion for the input. Each suggestion
        /// records the segment number, the character offset inside the trimmed segment, the matched
        /// text and its replacement. The passes run in a fixed order per segment and share one list
        /// of claimed spans, so where matches overlap, the order of the passes decides which rule
        /// wins.
        /// </summary>
        public static string Annotate(string text) {
            // Loading happens lazily on the first call, and the file is read at most once per
            // process.
            EnsureLoaded();
            // Null, empty, or input shorter than 3 characters after trimming returns early; for
            // example "  ab " trims to "ab", length 2.
            if (string.IsNullOrEmpty(text) || text.Trim().Length < 3) {
                // Callers get this table string instead of a serialized list, and no pass runs.
                return StringTable.GetString48();
            }

            // Composes characters into NFC form, so a letter followed by a combining mark becomes
            // one char and can match keys written in composed form. No-break space, zero-width
            // space and U+FEFF become ordinary spaces, so patterns that expect spaces also see
            // them.
            text = text.Normalize(NormalizationForm.FormC).Replace('\u00A0', ' ').Replace('\u200B', ' ').Replace('\uFEFF', ' ');

            // Suggestions are kept in the order found: segment by segment, then pass by pass
            // within a segment.
            List<ItemMetadata> suggestions = new List<ItemMetadata>();
            // Holds keys built from a per-pass prefix, the segment number, the lower-cased match
            // and its offset, compared ignoring case. A key is recorded only when a suggestion is
            // added, and the set lasts for the whole call.
            HashSet<string> seenSuggestions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            
            // CR, LF and the BEL control character each end a segment. Empty pieces are dropped,
            // so "A\r\n\r\nB" gives two segments and blank lines do not advance the numbering.
            string[] paragraphs = text.Split(new char[] { '\r', '\n', '\a' }, StringSplitOptions.RemoveEmptyEntries);
            // Counts segments from 1. It is incremented before the short-segment check below, so
            // skipped segments still use up a number.
            int pIdx = 0;

            // Segments are processed in order and independently. Claimed spans start fresh for
            // each segment, while seenSuggestions carries across the whole call.
            foreach (string p in paragraphs) {
                pIdx++;
                // Trims the segment. Every offset stored later is measured from the start of this
                // trimmed string, not from the original input.
                string line = p.Replace('\u00A0', ' ').Replace('\u200B', ' ').Replace('\uFEFF', ' ').Trim().Normalize(NormalizationForm.FormC);
                // A segment shorter than 3 characters after trimming produces no suggestions.
                if (line.Length < 3) continue;

                // A segment that contains this marker (in any case) stops processing. It and every
                // later segment are left unexamined, but suggestions already collected are still
                // returned.
                if (line.IndexOf(StringTable.GetString49(), StringComparison.OrdinalIgnoreCase) >= 0) break;
                // A segment that contains this other marker is skipped, and processing goes on
                // with the next segment.
                if (line.IndexOf(StringTable.GetString50(), StringComparison.OrdinalIgnoreCase) >= 0) continue;

                // Half-open [start, end) ranges already claimed in this segment. Every pass checks
                // each new match against all of them; a match that only touches a claimed range at
                // its edge is still allowed.
                List<int[]> matchedSpans = new List<int[]>();

                // First pass: phrase replacements, longest key first, so a longer phrase wins over
                // a shorter key contained in it.
                foreach (KeyValuePair<string, string> entry in _origSorted) {
                    string key = entry.Key;
                    string repVanilla = entry.Value;

                    // An entry whose key equals its value (ignoring case) can never yield a
                    // suggestion, so it is skipped before any regex work.
                    if (string.Equals(key, repVanilla, StringComparison.OrdinalIgnoreCase)) continue;

                    // The key is split on spaces, and runs of spaces collapse because empty pieces
                    // are removed. Each word is then escaped so characters such as '.' or '('
                    // match literally.
                    string[] parts = key.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < parts.Length; i++) {
                        parts[i] = Regex.Escape(parts[i]);
                    }
                    // The key's escaped words are joined with one table fragment and wrapped in
                    // two others. Everything in the pattern apart from those words comes from the
                    // three fragments.
                    string pattern = StringTable.GetString51() + string.Join(StringTable.GetString52(), parts) + StringTable.GetString53();

                    // The pattern is rebuilt and run for every segment and every entry, so the
                    // work grows with the number of segments times the number of entries. No
                    // RegexOptions are passed.
                    MatchCollection regMatches = Regex.Matches(line, pattern);
                    // Regex.Matches returns the non-overlapping matches of this one pattern from
                    // left to right. Overlap with other entries and passes is checked by hand
                    // below.
                    foreach (Match match in regMatches) {
                        // Span of this match within the trimmed segment, with an exclusive end;
                        // for example, a 4-character match at index 6 claims [6, 10).
                        int starPos = match.Index;
                        int endPos = match.Index + match.Length;

                        // Reset for every match.
                        bool overlaps = false;
                        foreach (int[] span in matchedSpans) {
                            // Interval overlap test. With a claimed span [6, 10), a match [9, 12)
                            // overlaps, while [10, 12) does not, because 10 < 10 is false.
                            if (starPos < span[1] && endPos > span[0]) {
                                overlaps = true;
                                break;
                            }
                        }
                        // An overlapping match is dropped entirely rather than trimmed to the free
                        // part.
                        if (overlaps) continue;

                        // The exact segment text that matched, in its original case, including
                        // whatever the joining fragment matched between words.
                        string foundStr = match.Value;
                        // The replacement takes its capitalization from the text actually found,
                        // not from the table entry.
                        string replacedStr = ApplyCase(foundStr, repVanilla);

                        // No suggestion is made when the recased replacement equals the found text
                        // ignoring case. Such a match claims no span either, so later passes may
                        // still match there.
                        if (!string.Equals(foundStr, replacedStr, StringComparison.OrdinalIgnoreCase)) {
                            // Identifies this match in the phrase pass. The segment number and
                            // offset make the key differ for each position, so the same words at
                            // two places both get suggestions.
                            string uniqueKey = StringTable.GetString54() + pIdx + StringTable.GetString55() + foundStr.ToLower() + StringTable.GetString55() + match.Index;
                            // Checked before adding, so a suggestion with an identical key is
                            // recorded only once per call.
                            if (!seenSuggestions.Contains(uniqueKey)) {
                                seenSuggestions.Add(uniqueKey);
                                // The span is claimed only when a suggestion is actually added.
                                matchedSpans.Add(new int[] { starPos, endPos });

                                // ItemMetadata fields are filled by role. Description and Tag hold
                                // the found text, Author holds the replacement, and Version holds
                                // a message formatted from a table template. Count holds the
                                // segment number and Limit the offset in the trimmed segment. Name
                                // is the same table string for every suggestion, while Category
                                // depends on the pass.
                                suggestions.Add(new ItemMetadata {
                                    Name = StringTable.GetString56(),
                                    Category = StringTable.GetString57(),
                                    Description = foundStr,
                                    Version = string.Format(StringTable.GetString58(), foundStr, replacedStr),
                                    Author = replacedStr,
                                    Tag = foundStr,
                                    Count = pIdx,
                                    Limit = match.Index
                                });
                            }
                        }
                    }
                }

                // Second pass: a two-group pattern from the table. The replacement is the two
                // captured groups written with nothing between them; for example, groups "ab" and
                // "cd" give "abcd".
                MatchCollection pairMatches = Regex.Matches(line, StringTable.GetString59());
                foreach (Match pm in pairMatches) {
                    int starPos = pm.Index;
                    int endPos = pm.Index + pm.Length;

                    // Same half-open overlap test as the phrase pass. Spans claimed by phrase
                    // suggestions are already in the list, so those suggestions take priority
                    // here.
                    bool overlaps = false;
                    foreach (int[] span in matchedSpans) {
                        if (starPos < span[1] && endPos > span[0]) {
                            overlaps = true;
                            break;
                        }
                    }
                    if (overlaps) continue;

                    // Groups 1 and 2 are used as captured; a group that took no part in the match
                    // has an empty Value.
                    string foundStr = pm.Value;
                    string w1 = pm.Groups[1].Value;
                    string w2 = pm.Groups[2].Value;
                    // Unlike the phrase passes, this pass applies no case adjustment and does not
                    // check that the replacement differs from the found text.
                    string replacedStr = w1 + w2;

                    string uniqueKey = StringTable.GetString60() + pIdx + StringTable.GetString55() + foundStr.ToLower() + StringTable.GetString55() + pm.Index;
                    if (!seenSuggestions.Contains(uniqueKey)) {
                        seenSuggestions.Add(uniqueKey);
                        // Spans claimed here block every later pass in this segment, including the
                        // second phrase table.
                        matchedSpans.Add(new int[] { starPos, endPos });

                        // Category is the same table string the suffix pass uses. The format
                        // template receives the second group, the found text and the replacement,
                        // in that order.
                        suggestions.Add(new ItemMetadata {
                            Name = StringTable.GetString56(),
                            Category = StringTable.GetString61(),
                            Description = foundStr,
                            Version = string.Format(StringTable.GetString62(), w2, foundStr, replacedStr),
                            Author = replacedStr,
                            Tag = foundStr,
                            Count = pIdx,
                            Limit = pm.Index
                        });
                    }
                }

                // Third pass: a pattern whose first captured group is kept while a fixed ending
                // from the table is appended to form the replacement.
                MatchCollection suffixMatches = Regex.Matches(line, StringTable.GetString63());
                foreach (Match sm in suffixMatches) {
                    int starPos = sm.Index;
                    int endPos = sm.Index + sm.Length;

                    // A match here is dropped when it overlaps a span claimed by the phrase pass,
                    // the pair pass, or an earlier match of this pass.
                    bool overlaps = false;
                    foreach (int[] span in matchedSpans) {
                        if (starPos < span[1] && endPos > span[0]) {
                            overlaps = true;
                            break;
                        }
                    }
                    if (overlaps) continue;

                    // The found text is everything the pattern matched; group 1 is the only part
                    // carried into the replacement.
                    string foundStr = sm.Value;
                    string word = sm.Groups[1].Value;
                    // Any matched text after group 1 is left out, so the replacement is exactly
                    // group 1 followed by the table ending.
                    string repl = word + StringTable.GetString64();

                    // The key prefix is this pass's own table string.
                    string uniqueKey = StringTable.GetString65() + pIdx + StringTable.GetString55() + foundStr.ToLower() + StringTable.GetString55() + sm.Index;
                    if (!seenSuggestions.Contains(uniqueKey)) {
                        seenSuggestions.Add(uniqueKey);
                        matchedSpans.Add(new int[] { starPos, endPos });

                        // Shares Category with the pair pass. Version uses this pass's own
                        // template, filled with the found text and the replacement.
                        suggestions.Add(new ItemMetadata {
                            Name = StringTable.GetString56(),
                            Category = StringTable.GetString61(),
                            Description = foundStr,
                            Version = string.Format(StringTable.GetString66(), foundStr, repl),
                            Author = repl,
                            Tag = foundStr,
                            Count = pIdx,
                            Limit = sm.Index
                        });
                    }
                }

                // Fourth pass: a three-group pattern. The replacement joins head, trimmed middle
                // and tail with nothing between them.
                MatchCollection tripleMatches = Regex.Matches(line, StringTable.GetString67());
                foreach (Match tm in tripleMatches) {
                    // All three groups are read before the join test, because the test needs the
                    // head and the tail.
                    string foundStr = tm.Value;
                    string head = tm.Groups[1].Value;
                    string middle = tm.Groups[2].Value;
                    string tail = tm.Groups[3].Value;
                    // Both flags are tested on the whole match text. A match is kept when at least
                    // one side is joined by the table separator string: either the found text
                    // starts with head plus separator, or it ends with separator plus tail.
                    bool joinedAtStart = foundStr.StartsWith(head + StringTable.GetString68());
                    bool joinedAtEnd = foundStr.EndsWith(StringTable.GetString68() + tail);
                    // A match that fails the join test is skipped before the overlap check and
                    // claims no span.
                    if (!joinedAtStart && !joinedAtEnd) continue;

                    int starPos = tm.Index;
                    int endPos = tm.Index + tm.Length;

                    // The overlap check happens only after the join test, against spans from the
                    // three earlier passes and from earlier matches of this pass.
                    bool overlaps = false;
                    foreach (int[] span in matchedSpans) {
                        if (starPos < span[1] && endPos > span[0]) {
                            overlaps = true;
                            break;
                        }
                    }
                    if (overlaps) continue;

                    // Trim removes only leading and trailing whitespace from the middle group;
                    // whitespace inside it stays in the replacement.
                    string repl = head + middle.Trim() + tail;

                    // A key is built only for matches that passed both the join test and the
                    // overlap check.
                    string uniqueKey = StringTable.GetString69() + pIdx + StringTable.GetString55() + foundStr.ToLower() + StringTable.GetString55() + tm.Index;
                    if (!seenSuggestions.Contains(uniqueKey)) {
                        seenSuggestions.Add(uniqueKey);
                        matchedSpans.Add(new int[] { starPos, endPos });

                        // Category and template are this pass's own table strings; the template
                        // receives the found text and the replacement.
                        suggestions.Add(new ItemMetadata {
                            Name = StringTable.GetString56(),
                            Category = StringTable.GetString70(),
                            Description = foundStr,
                            Version = string.Format(StringTable.GetString71(), foundStr, repl),
                            Author = repl,
                            Tag = foundStr,
                            Count = pIdx,
                            Limit = tm.Index
                        });
                    }
                }

                // Fifth pass: two captured halves are rejoined with the table separator string
                // between them.
                MatchCollection joinMatches = Regex.Matches(line, StringTable.GetString72());
                foreach (Match jm in joinMatches) {
                    // This test depends only on the segment, not on the match. When the segment
                    // contains this table string anywhere, every match of this pass in it is
                    // skipped.
                    if (line.Contains(StringTable.GetString73())) continue;

                    // Reached only when the segment lacks the string tested above.
                    int starPos = jm.Index;
                    int endPos = jm.Index + jm.Length;

                    bool overlaps = false;
                    foreach (int[] span in matchedSpans) {
                        if (starPos < span[1] && endPos > span[0]) {
                            overlaps = true;
                            break;
                        }
                    }
                    if (overlaps) continue;

                    // The found text is the whole match, and the two halves are groups 1 and 2.
                    // Anything else the match covered is left out of the replacement.
                    string foundStr = jm.Value;
                    string firstHalf = jm.Groups[1].Value;
                    string secondHalf = jm.Groups[2].Value;
                    // This is the same separator string the triple pass looks for in its join
                    // test.
                    string repl = firstHalf + StringTable.GetString68() + secondHalf;

                    // The key prefix for this pass is its own table string. Segment number and
                    // offset keep keys distinct across positions.
                    string uniqueKey = StringTable.GetString74() + pIdx + StringTable.GetString55() + foundStr.ToLower() + StringTable.GetString55() + jm.Index;
                    if (!seenSuggestions.Contains(uniqueKey)) {
                        seenSuggestions.Add(uniqueKey);
                        matchedSpans.Add(new int[] { starPos, endPos });

                        suggestions.Add(new ItemMetadata {
                            Name = StringTable.GetString56(),
                            Category = StringTable.GetString75(),
                            Description = foundStr,
                            Version = string.Format(StringTable.GetString76(), foundStr, repl),
                            Author = repl,
                            Tag = foundStr,
                            Count = pIdx,
                            Limit = jm.Index
                        });
                    }
                }

                // Sixth pass: a three-group pattern. The replacement keeps the first two groups
                // together and puts the table separator before the third; for example, groups L, C
                // and R give L + C + separator + R.
                MatchCollection splitMatches = Regex.Matches(line, StringTable.GetString77());
                foreach (Match km in splitMatches) {
                    // At this point the spans claimed by all five earlier passes are in the list.
                    int starPos = km.Index;
                    int endPos = km.Index + km.Length;

                    bool overlaps = false;
                    foreach (int[] span in matchedSpans) {
                        if (starPos < span[1] && endPos > span[0]) {
                            overlaps = true;
                            break;
                        }
                    }
                    if (overlaps) continue;

                    // Text matched outside the three groups is not carried into the replacement.
                    string foundStr = km.Value;
                    string lead = km.Groups[1].Value;
                    string core = km.Groups[2].Value;
                    string rest = km.Groups[3].Value;
                    string repl = lead + core + StringTable.GetString68() + rest;

                    string uniqueKey = StringTable.GetString78() + pIdx + StringTable.GetString55() + foundStr.ToLower() + StringTable.GetString55() + km.Index;
                    if (!seenSuggestions.Contains(uniqueKey)) {
                        seenSuggestions.Add(uniqueKey);
                        matchedSpans.Add(new int[] { starPos, endPos });

                        // This template takes the core group first, then the found text and then
                        // the replacement, and the category is this pass's own string.
                        suggestions.Add(new ItemMetadata {
                            Name = StringTable.GetString56(),
                            Category = StringTable.GetString79(),
                            Description = foundStr,
                            Version = string.Format(StringTable.GetString80(), core, foundStr, repl),
                            Author = repl,
                            Tag = foundStr,
                            Count = pIdx,
                            Limit = km.Index
                        });
                    }
                }

                // Seventh pass: group 2 is placed between two table strings and appended to group
                // 1, so the replacement is outer + opening string + enclosed + closing string.
                MatchCollection wrapMatches = Regex.Matches(line, StringTable.GetString81());
                foreach (Match wm in wrapMatches) {
                    // Spans from all six earlier passes can block a match here.
                    int starPos = wm.Index;
                    int endPos = wm.Index + wm.Length;

                    bool overlaps = false;
                    foreach (int[] span in matchedSpans) {
                        if (starPos < span[1] && endPos > span[0]) {
                            overlaps = true;
                            break;
                        }
                    }
                    if (overlaps) continue;

                    string foundStr = wm.Value;
                    // Group 1 stays in front unchanged; group 2 is the part that gets surrounded.
                    string outer = wm.Groups[1].Value;
                    string enclosed = wm.Groups[2].Value;
                    string repl = outer + StringTable.GetString82() + enclosed + StringTable.GetString83();

                    string uniqueKey = StringTable.GetString84() + pIdx + StringTable.GetString55() + foundStr.ToLower() + StringTable.GetString55() + wm.Index;
                    if (!seenSuggestions.Contains(uniqueKey)) {
                        seenSuggestions.Add(uniqueKey);
                        matchedSpans.Add(new int[] { starPos, endPos });

                        // Category and template are this pass's own table strings; the template
                        // receives the found text and the replacement.
                        suggestions.Add(new ItemMetadata {
                            Name = StringTable.GetString56(),
                            Category = StringTable.GetString85(),
                            Description = foundStr,
                            Version = string.Format(StringTable.GetString86(), foundStr, repl),
                            Author = repl,
                            Tag = foundStr,
                            Count = pIdx,
                            Limit = wm.Index
                        });
                    }
                }

                // Final pass: the second phrase table, handled like the first pass but with its
                // own key prefix, category and template. It runs last, so any span already claimed
                // by the first table or a regex rule blocks it.
                foreach (KeyValuePair<string, string> entry in _relSorted) {
                    string key = entry.Key;
                    string repRag = entry.Value;

                    // Identity entries are skipped here as well.
                    if (string.Equals(key, repRag, StringComparison.OrdinalIgnoreCase)) continue;

                    // Patterns are built from the same three table fragments as in the first pass.
                    // A key present in both tables therefore matches the same text, and the first
                    // table's suggestion, when it makes one, claims the span first.
                    string[] parts = key.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < parts.Length; i++) {
                        parts[i] = Regex.Escape(parts[i]);
                    }
                    string pattern = StringTable.GetString51() + string.Join(StringTable.GetString52(), parts) + StringTable.GetString53();

                    // Matched against the same trimmed segment, after all other passes have
                    // claimed their spans.
                    MatchCollection regMatches = Regex.Matches(line, pattern);
                    foreach (Match match in regMatches) {
                        int starPos = match.Index;
                        int endPos = match.Index + match.Length;

                        bool overlaps = false;
                        foreach (int[] span in matchedSpans) {
                            if (starPos < span[1] && endPos > span[0]) {
                                overlaps = true;
                                break;
                            }
                        }
                        if (overlaps) continue;

                        string foundStr = match.Value;
                        // Case is copied from the found text, as in the first pass.
                        string replacedStr = ApplyCase(foundStr, repRag);

                        // As in the first pass, only a replacement that differs ignoring case
                        // yields a suggestion and claims a span.
                        if (!string.Equals(foundStr, replacedStr, StringComparison.OrdinalIgnoreCase)) {
                            string uniqueKey = StringTable.GetString87() + pIdx + StringTable.GetString55() + foundStr.ToLower() + StringTable.GetString55() + match.Index;
                            if (!seenSuggestions.Contains(uniqueKey)) {
                                seenSuggestions.Add(uniqueKey);
                                matchedSpans.Add(new int[] { starPos, endPos });

                                // Field roles are the same as in the other passes; Category and
                                // template are this table's own strings.
                                suggestions.Add(new ItemMetadata {
                                    Name = StringTable.GetString56(),
                                    Category = StringTable.GetString88(),
                                    Description = foundStr,
                                    Version = string.Format(StringTable.GetString89(), foundStr, replacedStr),
                                    Author = replacedStr,
                                    Tag = foundStr,
                                    Count = pIdx,
                                    Limit = match.Index
                                });
                            }
                        }
                    }
                }
            }

            // Serializes the results: an opening table string, the suggestion count, a further
            // table string, one record per suggestion, and a closing string.
            StringBuilder sb = new StringBuilder();
            sb.Append(StringTable.GetString90());
            sb.Append(suggestions.Count);
            sb.Append(StringTable.GetString91());
            // Records are written in the order collected: by segment, then by pass, then by match
            // position within the pass.
            for (int i = 0; i < suggestions.Count; i++) {
                ItemMetadata item = suggestions[i];
                // Each record starts with this opening string.
                sb.Append(StringTable.GetString92());
                // The template receives eight arguments in this order: the six text fields after
                // JsonEscape, then the segment number and the offset as plain integers.
                sb.AppendFormat(StringTable.GetString93(), 
                    JsonEscape(item.Name), 
                    JsonEscape(item.Category), 
                    JsonEscape(item.Description), 
                    JsonEscape(item.Version), 
                    JsonEscape(item.Author), 
                    JsonEscape(item.Tag), 
                    item.Count, 
                    item.Limit);
                // Closing string for each record.
                sb.Append(StringTable.GetString20());
                // The separator goes between records only, never after the last one, so a single
                // suggestion produces no separator.
                if (i < suggestions.Count - 1) sb.Append(StringTable.GetString94());
            }
            // The closing string is written even when there are no suggestions, in which case
            // nothing but the count sits between the header strings and it.
            sb.Append(StringTable.GetString95());

            return sb.ToString();
        }

        /// <summary>
        /// Copies the capitalization style of the found text onto the replacement. There are three
        /// cases: all upper, first letter upper, or everything else, which gives all lower. For
        /// example, with replacement "xyz", found "ABC" gives "XYZ", found "Abc" gives "Xyz", and
        /// found "aBC" gives "xyz".
        /// </summary>
        private static string ApplyCase(string original, string replacement) {
            // Null or empty input on either side returns the replacement unchanged.
            if (string.IsNullOrEmpty(original) || string.IsNullOrEmpty(replacement)) return replacement;
            // Text with no lower-case letters equals its upper-case form, so found text made only
            // of digits or punctuation also gets an all-upper replacement; for example, found "42"
            // turns "ab" into "AB". ToUpper uses the current culture.
            if (original == original.ToUpper()) return replacement.ToUpper();
            if (char.IsUpper(original[0])) {
                // A one-character replacement is simply upper-cased, which gives the same result
                // as capitalizing its first letter.
                if (replacement.Length == 1) return replacement.ToUpper();
                // Only the first character is raised, and the rest keeps the case it has in the
                // table; for example "xYz" becomes "XYz".
                return char.ToUpper(replacement[0]) + replacement.Substring(1);
            }
            // Found text that starts with a lower-case letter or a non-letter, and is not all
            // upper, gets a fully lower-cased replacement.
            return replacement.ToLower();
        }

        /// <summary>
        /// Prepares one text field for insertion into a serialized record.
        /// </summary>
        private static string JsonEscape(string s) {
            // Null or empty input gives a fixed table string instead of an empty field.
            if (string.IsNullOrEmpty(s)) return StringTable.GetString26();
            // Four Replace calls run in sequence, each on the output of the previous one.
            // Reordering them can change the result whenever one replacement produces text that a
            // later one searches for.
            return s.Replace(StringTable.GetString37(), StringTable.GetString36()).Replace(StringTable.GetString31(), StringTable.GetString30()).Replace(StringTable.GetString33(), StringTable.GetString32()).Replace(StringTable.GetString35(), StringTable.GetString34());
        }
    }
}
