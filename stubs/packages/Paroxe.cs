// Stand-in for Paroxe PDF Renderer: PDFDocument reads the document with PdfPig (valid or not, page
// count, page sizes); PDFRenderer gives a blank Texture2D of the asked size (a renderer is not rebuilt).
using System;
using UnityEngine;
using UglyToad.PdfPig;

namespace Paroxe.PdfRenderer
{
    public class PDFDocument : IDisposable
    {
        readonly PdfDocument doc;
        public PDFDocument(byte[] data)
        {
            try { doc = PdfDocument.Open(data); _ = doc.NumberOfPages; }
            catch (Exception e) { doc = null; Debug.Log("PDF not readable: " + e.Message); }
        }
        public bool IsValid => doc != null;
        public int GetPageCount() => doc?.NumberOfPages ?? 0;
        public PDFPage GetPage(int index)
        {
            var p = doc.GetPage(index + 1);
            return new PDFPage(index, new Vector2((float)p.Width, (float)p.Height));
        }
        public void Dispose() => doc?.Dispose();
    }

    public class PDFPage
    {
        readonly Vector2 size;
        public int PageIndex { get; }
        internal PDFPage(int index, Vector2 size) { PageIndex = index; this.size = size; }
        public Vector2 GetPageSize() => size;
    }

    public class PDFRenderer : IDisposable
    {
        public Texture2D RenderPageToTexture(PDFPage page, int width, int height) =>
            new Texture2D(width, height) { name = $"PDF page {page.PageIndex + 1} ({width}x{height})" };
        public void Dispose() { }
    }
}

namespace Paroxe.PdfRenderer.Examples { internal static class NamespaceOnly { } }
