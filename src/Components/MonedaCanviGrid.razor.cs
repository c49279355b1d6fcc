/*
 * Renders a grid of rows from the Controller's DataSource, wrapped in a loading panel and a
 * horizontal stack layout, plus a popup form that appears only while the Controller asks for it.
 * The render tree is built by hand, and every value, flag and callback it uses comes from
 * Controller. The edit link in each row hands that row's DataItem to
 * Controller.ModificarModelAsync. The grid instance is captured into Controller.GridRef. When the
 * popup closes, it calls Controller.PopupFormIsClosedAsync. If Controller is null, nothing is
 * rendered.
 */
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
	public class MonedaCanviGrid : MonedaCanviGridBase {
		/// <summary>
		/// Blazor diffs the render tree by sequence number, so each number must stay a fixed
		/// literal tied to its position. Reusing or renumbering them across branches would make the
		/// diff match the wrong frames.
		/// </summary>
		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder) {
            if (Controller != null) {
                builder.OpenComponent<DxLoadingPanel>(0);
                // The panel's content is emitted whatever IsLoadingGrid is. The flag only controls
                // whether the loading overlay is shown over that content.
                builder.AddComponentParameter(1, "Visible", Controller.IsLoadingGrid);
                builder.AddComponentParameter(2, "Text", Controller.BuscarTrad("Carregant..."));
                builder.AddComponentParameter(3, "CssClass", "w-100 h-75");
                builder.AddAttribute(4, "ChildContent", 
                (RenderFragment)((panelBuilder) => {
                    panelBuilder.OpenComponent<DxStackLayout>(5);
                    panelBuilder.AddComponentParameter(6, "CssClass", "w-100");
                    panelBuilder.AddComponentParameter(7, "Orientation", DevExpress.Blazor.Orientation.Horizontal);
                    panelBuilder.AddAttribute(8, "Items", (RenderFragment)((itemsBuilder) => {
                        // KeyFieldNames tells the grid which fields identify a row. Rows from
                        // DataSource are matched by those fields.
                        itemsBuilder.OpenComponent<AdsGrid>(9);
                        itemsBuilder.AddComponentParameter(10, "Data", Controller.DataSource);
                        itemsBuilder.AddComponentParameter(11, "KeyFieldNames", Controller.KeyFieldNames);
                        itemsBuilder.AddComponentParameter(12, "CssClass", "mt-1");
                        itemsBuilder.AddAttribute(13, "Columns", 
                        (RenderFragment)((columnsBuilder) => {
                            columnsBuilder.OpenComponent<DxGridCommandColumn>(14);
                            columnsBuilder.AddComponentParameter(15, "Width", "110px");
                            columnsBuilder.AddAttribute(16, "CellDisplayTemplate",
                            (RenderFragment<GridCommandColumnCellDisplayTemplateContext>)((context) => cellBuilder => {
                                // Permission is checked each time the cell renders. When
                                // CanModificarRecord returns false, the command cell is left
                                // empty.
                                if (Controller.CanModificarRecord()) {
                                    cellBuilder.OpenElement(17, "a");
                                    cellBuilder.AddAttribute(18, "name", "tt-edit-model");
                                    cellBuilder.AddAttribute(19, "class", "btn-sm");
                                    // The lambda captures this row's context, so each link passes
                                    // its own DataItem. Creating the callback with this as
                                    // receiver makes this component re-render after the awaited
                                    // call completes.
                                    cellBuilder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Controller.ModificarModelAsync(context.DataItem)));
                                    cellBuilder.AddAttribute(21, "title", Controller.BuscarTrad("Editar"));
                                    // The href keeps the anchor styled as a link without letting a
                                    // click navigate away.
                                    cellBuilder.AddAttribute(22, "href", "javascript:void(0);");
                                    cellBuilder.AddMarkupContent(23, "<i class=\"fa-solid fa-pen fa-lg ads-icon\"></i>");
                                    cellBuilder.CloseElement();
                                }
                            }));
                            columnsBuilder.CloseComponent();
                            columnsBuilder.AddMarkupContent(24, "\r\n\r\n                        ");
                            columnsBuilder.OpenComponent<DxGridDataColumn>(25);
                            columnsBuilder.AddComponentParameter(26, "Caption", Controller.BuscarTrad("Codi"));
                            columnsBuilder.AddComponentParameter(27, "FieldName", "CodiMonedaDesti");
                            columnsBuilder.AddComponentParameter(28, "Width", "20%");
                            // SortIndex 0 with Ascending makes this column the grid's initial
                            // primary sort.
                            columnsBuilder.AddComponentParameter(29, "SortIndex", 0);
                            columnsBuilder.AddComponentParameter(30, "SortOrder", DevExpress.Blazor.GridColumnSortOrder.Ascending);
                            columnsBuilder.CloseComponent();
                            columnsBuilder.AddMarkupContent(31, "\r\n                        ");
                            columnsBuilder.OpenComponent<DxGridDataColumn>(32);
                            columnsBuilder.AddComponentParameter(33, "Caption", Controller.BuscarTrad("Dec. moneda origen"));
                            columnsBuilder.AddComponentParameter(34, "FieldName", "DecimalsMonedaOrigen");
                            columnsBuilder.AddComponentParameter(35, "Width", "20%");
                            columnsBuilder.CloseComponent();
                            columnsBuilder.AddMarkupContent(36, "\r\n                        ");
                            columnsBuilder.OpenComponent<DxGridDataColumn>(37);
                            columnsBuilder.AddComponentParameter(38, "Caption", Controller.BuscarTrad("Dec. moneda destí"));
                            columnsBuilder.AddComponentParameter(39, "FieldName", "DecimalsMonedaDesti");
                            columnsBuilder.AddComponentParameter(40, "Width", "20%");
                            columnsBuilder.CloseComponent();
                            columnsBuilder.AddMarkupContent(41, "\r\n                        ");
                            columnsBuilder.OpenComponent<DxGridDataColumn>(42);
                            columnsBuilder.AddComponentParameter(43, "Caption", Controller.BuscarTrad("Canvi"));
                            columnsBuilder.AddComponentParameter(44, "FieldName", "Canvi");
                            columnsBuilder.AddComponentParameter(45, "Width", "20%");
                            columnsBuilder.CloseComponent();
                            columnsBuilder.AddMarkupContent(46, "\r\n                        ");
                            columnsBuilder.OpenComponent<DxGridDataColumn>(47);
                            columnsBuilder.AddComponentParameter(48, "Caption", Controller.BuscarTrad("Factor"));
                            columnsBuilder.AddComponentParameter(49, "FieldName", "Factor");
                            columnsBuilder.AddComponentParameter(50, "Width", "20%");
                            columnsBuilder.CloseComponent();
                            columnsBuilder.AddMarkupContent(51, "\r\n                        ");
                            // This column has no FieldName, so it shows no data. Its 100% width
                            // takes up the space left over. Hiding its filter-row editor leaves it
                            // without a filter input.
                            columnsBuilder.OpenComponent<DxGridDataColumn>(52);
                            columnsBuilder.AddComponentParameter(53, "Width", "100%");
                            columnsBuilder.AddComponentParameter(54, "FilterRowEditorVisible", false);
                            columnsBuilder.CloseComponent();
                        }));
                        // The reference is assigned after the grid renders, so Controller.GridRef
                        // stays null until the first render has completed.
                        itemsBuilder.AddComponentReferenceCapture(55, (gridRef) => {
                            Controller.GridRef = (IGrid)gridRef;
                        });
                        itemsBuilder.CloseComponent();
                        // When ShowPopupForm is false, the form is left out of the tree entirely.
                        // Each time it is shown again, it is created as a new component instance.
                        if (Controller.ShowPopupForm) {
                            itemsBuilder.OpenComponent<MonedaCanviForm>(56);
                            itemsBuilder.AddComponentParameter(57, "RootModel", Controller.RootModel);
                            // MonedaCanviPkeys and PopupFormAction are read from Controller at
                            // render time. The form receives the values current when ShowPopupForm
                            // became true.
                            itemsBuilder.AddComponentParameter(58, "MonedaCanviPkeys", Controller.MonedaCanviPkeys);
                            itemsBuilder.AddComponentParameter(59, "PopupFormAction", Controller.PopupFormAction);
                            // The form raises OnFormIsClosing, which runs
                            // Controller.PopupFormIsClosedAsync. Because this component is the
                            // receiver, it re-renders afterwards, and that picks up any change to
                            // ShowPopupForm.
                            itemsBuilder.AddComponentParameter(60, "OnFormIsClosing", EventCallback.Factory.Create(this, Controller.PopupFormIsClosedAsync));
                            itemsBuilder.CloseComponent();
                        }
                    }));
                    panelBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
		}
	}
}
