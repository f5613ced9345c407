// Stand-in for Microsoft Word: the enumerations of Word's object model that the add-in names, with Word's values.
namespace Microsoft.Office.Interop.Word
{
    public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2, wdAlignParagraphJustify = 3, wdAlignParagraphDistribute = 4 }
    public enum WdLineSpacing { wdLineSpaceSingle = 0, wdLineSpace1pt5 = 1, wdLineSpaceDouble = 2, wdLineSpaceAtLeast = 3, wdLineSpaceExactly = 4, wdLineSpaceMultiple = 5 }
    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }
    public enum WdUnderline { wdUnderlineNone = 0, wdUnderlineSingle = 1, wdUnderlineWords = 2, wdUnderlineDouble = 3 }
    public enum WdColor { wdColorAutomatic = -16777216, wdColorBlack = 0, wdColorWhite = 16777215, wdColorRed = 255, wdColorBlue = 16711680, wdColorDarkBlue = 8388608, wdColorDarkRed = 128, wdColorGray50 = 8421504 }
    public enum WdColorIndex { wdAuto = 0, wdNoHighlight = 0, wdBlack = 1, wdBlue = 2, wdTurquoise = 3, wdBrightGreen = 4, wdPink = 5, wdRed = 6, wdYellow = 7, wdWhite = 8 }
    public enum WdBreakType { wdSectionBreakNextPage = 2, wdSectionBreakContinuous = 3, wdLineBreak = 6, wdPageBreak = 7 }
    public enum WdBorderType { wdBorderTop = -1, wdBorderLeft = -2, wdBorderBottom = -3, wdBorderRight = -4, wdBorderHorizontal = -5, wdBorderVertical = -6 }
    public enum WdLineStyle { wdLineStyleNone = 0, wdLineStyleSingle = 1 }
    public enum WdLineWidth { wdLineWidth025pt = 2, wdLineWidth050pt = 4, wdLineWidth075pt = 6, wdLineWidth100pt = 8, wdLineWidth150pt = 12 }
    public enum WdAutoFitBehavior { wdAutoFitFixed = 0, wdAutoFitContent = 1, wdAutoFitWindow = 2 }
    public enum WdCellVerticalAlignment { wdCellAlignVerticalTop = 0, wdCellAlignVerticalCenter = 1, wdCellAlignVerticalBottom = 3 }
    public enum WdCharacterCase { wdLowerCase = 0, wdUpperCase = 1, wdTitleWord = 2 }
    public enum WdContentControlType { wdContentControlRichText = 0, wdContentControlText = 1 }
    public enum WdFindWrap { wdFindStop = 0, wdFindContinue = 1, wdFindAsk = 2 }
    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }
    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1, wdHeaderFooterFirstPage = 2, wdHeaderFooterEvenPages = 3 }
    public enum WdInformation { wdActiveEndPageNumber = 3, wdHorizontalPositionRelativeToPage = 5, wdVerticalPositionRelativeToPage = 6, wdHorizontalPositionRelativeToTextBoundary = 7, wdWithInTable = 12, wdNumberOfPagesInDocument = 4 }
    public enum WdNumberType { wdNumberParagraph = 1, wdNumberListNum = 2, wdNumberAllNumbers = 3 }
    public enum WdOrientation { wdOrientPortrait = 0, wdOrientLandscape = 1 }
    public enum WdPreferredWidthType { wdPreferredWidthAuto = 1, wdPreferredWidthPercent = 2, wdPreferredWidthPoints = 3 }
    public enum WdRelativeHorizontalPosition { wdRelativeHorizontalPositionMargin = 0, wdRelativeHorizontalPositionPage = 1, wdRelativeHorizontalPositionColumn = 2, wdRelativeHorizontalPositionCharacter = 3 }
    public enum WdRelativeVerticalPosition { wdRelativeVerticalPositionMargin = 0, wdRelativeVerticalPositionPage = 1, wdRelativeVerticalPositionParagraph = 2, wdRelativeVerticalPositionLine = 3 }
    public enum WdRowAlignment { wdAlignRowLeft = 0, wdAlignRowCenter = 1, wdAlignRowRight = 2 }
    public enum WdRowHeightRule { wdRowHeightAuto = 0, wdRowHeightAtLeast = 1, wdRowHeightExactly = 2 }
    public enum WdSelectionType { wdNoSelection = 0, wdSelectionIP = 1, wdSelectionNormal = 2 }
    public enum WdStatistic { wdStatisticWords = 0, wdStatisticLines = 1, wdStatisticPages = 2, wdStatisticCharacters = 3, wdStatisticParagraphs = 4 }
    public enum WdShapePosition { wdShapeCenter = -999995 }
    public enum WdWrapType { wdWrapSquare = 0, wdWrapTight = 1, wdWrapThrough = 2, wdWrapNone = 3, wdWrapInline = 7 }
    public enum WdFieldType { wdFieldEmpty = -1, wdFieldPage = 33, wdFieldNumPages = 26 }
    public enum WdUnits { wdCharacter = 1, wdWord = 2, wdSentence = 3, wdParagraph = 4, wdLine = 5, wdStory = 6 }
    public enum WdStoryType { wdMainTextStory = 1, wdPrimaryHeaderStory = 7, wdPrimaryFooterStory = 9, wdTextFrameStory = 5 }
    public enum WdPageNumberAlignment { wdAlignPageNumberLeft = 0, wdAlignPageNumberCenter = 1, wdAlignPageNumberRight = 2 }
    public enum WdListNumberStyle { wdListNumberStyleArabic = 0 }
    public enum WdSaveFormat { wdFormatDocument = 0, wdFormatText = 2, wdFormatXMLDocument = 12, wdFormatDocumentDefault = 16, wdFormatPDF = 17 }
    public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdSaveChanges = -1, wdPromptToSaveChanges = -2 }
}

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoFalse = 0, msoTrue = -1, msoCTrue = 1, msoTriStateMixed = -2 }
    public enum MsoShapeType { msoAutoShape = 1, msoFreeform = 5, msoLine = 9, msoLinkedOLEObject = 10, msoPicture = 13, msoTextBox = 17 }
    public enum MsoSoftEdgeType { msoSoftEdgeTypeNone = 0 }
    public enum MsoReflectionType { msoReflectionTypeNone = 0 }
    public enum MsoVerticalAnchor { msoAnchorTop = 1, msoAnchorMiddle = 3, msoAnchorBottom = 4 }
    public enum MsoTextOrientation { msoTextOrientationHorizontal = 1 }
    public enum MsoAutoShapeType { msoShapeRectangle = 1, msoShapeOval = 9 }
    public enum MsoLineDashStyle { msoLineSolid = 1, msoLineDash = 4 }
}
