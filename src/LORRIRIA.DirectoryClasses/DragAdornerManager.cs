/*
 * Keeps one adorner over the main window's content that follows the mouse during a drag and lists
 * the dragged items' preview names and the target's preview text. Update creates the adorner on
 * its first call and moves it on each call. DestroyAdorner removes it so that the next drag builds
 * a new one.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Shows, next to the mouse, the dragged items and what dropping them on the target would do.
    /// </summary>
    internal static class DragAdornerManager
    {
        private static Drarivia.ControlAdorner _adorner;

        /// <summary>
        /// The element the preview is shown over.
        /// </summary>
        public static UIElement ViewLayer
        {
            get { return Application.Current.MainWindow.Content as UIElement; }
        }

        public static void Update(Point position, object dragged, IAcceptDragPreviews target)
        {
            if (_adorner == null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(ViewLayer);
                // With no adorner layer nothing is shown, and the next Update tries again.
                if (layer == null)
                    return;
                // Hit testing is off so that the preview never counts as the element under the
                // mouse.
                _adorner = new Drarivia.ControlAdorner(ViewLayer) { Child = new Label(), IsHitTestVisible = false };
                layer.Add(_adorner);
            }
            // A single dragged item is wrapped so one or many are handled alike; items without a
            // preview name are skipped, and a null target adds an empty last line.
            var names = (dragged as object[] ?? new[] { dragged }).OfType<IDragPreviewImage>().Select(a => a.PreviewName);
            ((Label)_adorner.Child).Content = string.Join(Environment.NewLine, names.Concat(new[] { target?.PreviewText }));
            // The position is taken relative to the view layer, so the preview sits at the mouse.
            _adorner.RenderTransform = new TranslateTransform(position.X, position.Y);
        }

        public static void DestroyAdorner()
        {
            if (_adorner == null)
                return;
            AdornerLayer.GetAdornerLayer(ViewLayer)?.Remove(_adorner);
            // Clearing the field lets the next drag build a new adorner.
            _adorner = null;
        }
    }
}
