/*
 * The content-stream operators. PdfParser's table pairs each with its word; Count has none.
 */
namespace PdfToVector
{
    public enum Operator
    {
        BeginCompatibility,             // BX
        BeginMarkedContentPropList,     // BDC
        BeginMarkedContent,             // BMC
        BeginText,                      // BT
        Bezier,                         // c
        BezierNoP1,                     // y
        BezierNoP2,                     // v
        ClippingPathNonZeroRule,        // W
        ClippingPathEvenOddRule,        // W*
        CloseFillStrokeNonZeroRule,     // b
        CloseFillStrokeEvenOddRule,     // b*
        ClosePath,                      // h
        CloseStroke,                    // s
        MoveTo,                         // m
        CmykColorForNonStroking,        // k
        CmykColorForStroking,           // K
        ColorForNonStroking,            // sc
        ColorForNonStrokingSpecial,     // scn
        ColorForStroking,               // SC
        ColorForStrokingSpecial,        // SCN
        ColorRenderingIntent,           // ri
        ColorSpaceForNonStroking,       // cs
        ColorSpaceForStroking,          // CS
        DefineMarkedContent,            // MP
        DefineMarkedContentPropList,    // DP
        EndCompatibility,               // EX
        EndMarkedContent,               // EMC
        EndTextObject,                  // ET
        FillNonZeroRule,                // f, F
        FillEvenOddRule,                // f*
        FillStrokeNonZeroRule,          // B
        FillStrokeEvenOddRule,          // B*
        FlatnessTolerance,              // i
        GlyphWidthBBoxType3,            // d1
        GlyphWidthType3,                // d0
        GrayLevelForStroking,           // G
        GrayLevelForNonStroking,        // g
        LineCapStyle,                   // J
        LineDashPattern,                // d
        LineJoinStyle,                  // j
        LineTo,                         // l
        LineWidth,                      // w
        MiterLimit,                     // M
        MoveTextPos,                    // Td
        MoveTextPosSetLeading,          // TD
        MoveToNextLineAndShow,          // '
        MoveToStartOfNextLine,          // T*
        NoPaint,                        // n
        PaintAreaShadingPattern,        // sh
        ParamFromGraphicsStateDict,     // gs
        Rectangle,                      // re
        RestoreGraphicsState,           // Q
        RgbColorForStroking,            // RG
        RgbColorForNonStroking,         // rg
        SaveGraphicsState,              // q
        SelectFontAndSize,              // Tf
        SetCharSpacing,                 // Tc
        ShowText,                       // Tj
        ShowTextWithGlyphPos,           // TJ
        Stroke,                         // S
        TextHorizontalScaling,          // Tz
        TextLeading,                    // TL
        TextMatrix,                     // Tm
        TextRenderingMode,              // Tr
        TextRize,                       // Ts
        TextWorkSpacing,                // Tw
        TransformationMatrix,           // cm
        WordCharSpacingShowText,        // "
        XObject,                        // Do
        Count
    }
}
