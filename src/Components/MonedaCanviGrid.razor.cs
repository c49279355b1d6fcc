using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MyApp.BlazorComponents;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;
using System.Linq.Expressions;
using MyApp.Monedes.StdSharedPlugin.Data.Dtos;

namespace MyApp.Monedes.StdFormPlugin.Components {
	/// <summary>
	/// Renders the exchange-rate grid in code rather than markup, so the sequence numbers passed to
	/// the builder must stay fixed per call site; Blazor diffs by them, and reusing or reordering
	/// them makes it patch the wrong frames.
	/// </summary>
	public class MonedaCanviGrid : MonedaCanviGridBase {
		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
            // Nothing at all is rendered until a controller is assigned, so every member used
            // below may assume Controller is not null.
            if (Controller != null) {
                __builder.OpenComponent<DxLoadingPanel>(0);
                // The panel wraps the whole layout, so while IsLoadingGrid is true it covers the
                // grid and any open popup form alike.
                __builder.AddComponentParameter(1, "Visible", Controller.IsLoadingGrid);
                __builder.AddComponentParameter(2, "Text", Controller.BuscarTrad("Carregant..."));
                __builder.AddComponentParameter(3, "CssClass", "w-100 h-75");
                __builder.AddAttribute(4, "ChildContent", 
                (RenderFragment)((__builder2) => {
                    __builder2.OpenComponent<DxStackLayout>(5);
                    __builder2.AddComponentParameter(6, "CssClass", "w-100");
                    __builder2.AddComponentParameter(7, "Orientation", DevExpress.Blazor.Orientation.Horizontal);
                    __builder2.AddAttribute(8, "Items", (RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<AdsGrid>(9);
                        __builder3.AddComponentParameter(10, "Data", Controller.DataSource);
                        __builder3.AddComponentParameter(11, "KeyFieldNames", Controller.KeyFieldNames);
                        __builder3.AddComponentParameter(12, "CssClass", "mt-1");
                        __builder3.AddAttribute(13, "Columns", 
                        (RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<DxGridCommandColumn>(14);
                            __builder4.AddComponentParameter(15, "Width", "110px");
                            __builder4.AddAttribute(16, "CellDisplayTemplate",
                            (RenderFragment<GridCommandColumnCellDisplayTemplateContext>)((context) => __builder5 => {
                                // Checked each time a cell is rendered, so a row shows no edit
                                // link, rather than a disabled one, when the user may not modify
                                // records.
                                if (Controller.CanModificarRecord()) {
                                    __builder5.OpenElement(17, "a");
                                    __builder5.AddAttribute(18, "name", "tt-edit-model");
                                    __builder5.AddAttribute(19, "class", "btn-sm");
                                    // The row's data item is captured per cell, so a click edits
                                    // the row it was rendered for even if the data source changes
                                    // before the click.
                                    __builder5.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Controller.ModificarModelAsync(context.DataItem)));
                                    __builder5.AddAttribute(21, "title", Controller.BuscarTrad("Editar"));
                                    // The void href keeps the anchor styled as a link without
                                    // navigating away; the click is handled only by the callback
                                    // above.
                                    __builder5.AddAttribute(22, "href", "javascript:void(0);");
                                    __builder5.AddMarkupContent(23, "<i class=\"fa-solid fa-pen fa-lg ads-icon\"></i>");
                                    __builder5.CloseElement();
                                }
                            }));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(24, "\r\n\r\n                        ");
                            __builder4.OpenComponent<DxGridDataColumn>(25);
                            __builder4.AddComponentParameter(26, "Caption", Controller.BuscarTrad("Codi"));
                            __builder4.AddComponentParameter(27, "FieldName", "CodiMonedaDesti");
                            __builder4.AddComponentParameter(28, "Width", "20%");
                            // Sort index 0 with ascending order makes the target currency code the
                            // primary sort when the grid first shows.
                            __builder4.AddComponentParameter(29, "SortIndex", 0);
                            __builder4.AddComponentParameter(30, "SortOrder", DevExpress.Blazor.GridColumnSortOrder.Ascending);
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(31, "\r\n                        ");
                            __builder4.OpenComponent<DxGridDataColumn>(32);
                            __builder4.AddComponentParameter(33, "Caption", Controller.BuscarTrad("Dec. moneda origen"));
                            __builder4.AddComponentParameter(34, "FieldName", "DecimalsMonedaOrigen");
                            __builder4.AddComponentParameter(35, "Width", "20%");
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(36, "\r\n                        ");
                            __builder4.OpenComponent<DxGridDataColumn>(37);
                            __builder4.AddComponentParameter(38, "Caption", Controller.BuscarTrad("Dec. moneda destí"));
                            __builder4.AddComponentParameter(39, "FieldName", "DecimalsMonedaDesti");
                            __builder4.AddComponentParameter(40, "Width", "20%");
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(41, "\r\n                        ");
                            __builder4.OpenComponent<DxGridDataColumn>(42);
                            __builder4.AddComponentParameter(43, "Caption", Controller.BuscarTrad("Canvi"));
                            __builder4.AddComponentParameter(44, "FieldName", "Canvi");
                            __builder4.AddComponentParameter(45, "Width", "20%");
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(46, "\r\n                        ");
                            __builder4.OpenComponent<DxGridDataColumn>(47);
                            __builder4.AddComponentParameter(48, "Caption", Controller.BuscarTrad("Factor"));
                            __builder4.AddComponentParameter(49, "FieldName", "Factor");
                            __builder4.AddComponentParameter(50, "Width", "20%");
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(51, "\r\n                        ");
                            // Unbound filler column that takes the leftover width, so the fixed
                            // and percentage columns keep their sizes; its filter editor is hidden
                            // because it has no field to filter.
                            __builder4.OpenComponent<DxGridDataColumn>(52);
                            __builder4.AddComponentParameter(53, "Width", "100%");
                            __builder4.AddComponentParameter(54, "FilterRowEditorVisible", false);
                            __builder4.CloseComponent();
                        }));
                        // Hands the rendered grid instance to the controller so it can act on the
                        // grid directly; the reference is set again whenever the component
                        // instance is recreated.
                        __builder3.AddComponentReferenceCapture(55, (__value) => {
                            Controller.GridRef = (IGrid)__value;
                        });
                        __builder3.CloseComponent();
                        // The form exists only while ShowPopupForm is true, so closing it disposes
                        // its state and each opening starts from the parameters passed here.
                        if (Controller.ShowPopupForm) {
                            __builder3.OpenComponent<MonedaCanviForm>(56);
                            __builder3.AddComponentParameter(57, "RootModel", Controller.RootModel);
                            __builder3.AddComponentParameter(58, "MonedaCanviPkeys", Controller.MonedaCanviPkeys);
                            __builder3.AddComponentParameter(59, "PopupFormAction", Controller.PopupFormAction);
                            // The controller learns of the close through this callback, which is
                            // where it is expected to clear ShowPopupForm and refresh the grid.
                            __builder3.AddComponentParameter(60, "OnFormIsClosing", EventCallback.Factory.Create(this, Controller.PopupFormIsClosedAsync));
                            __builder3.CloseComponent();
                        }
                    }));
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
            }
		}
	}
}
