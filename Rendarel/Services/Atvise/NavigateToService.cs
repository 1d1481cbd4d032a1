/*
 * Turns a navigation request's page name into the view model to show. Most view models are
 * resolved from the container, while the parameter list, change list and home page come from
 * MasterPageViewModel factories. Most pages are shown as child pages; the home page explicitly is
 * not, and the NFC popups leave the flag unset. An unrecognized page name, matched
 * case-sensitively, yields null.
 */
using System;

using Applica.Resources;
using Rendarel.UI.ViewModels;
using Rendarel.ViewModels.BaseClasses;

using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex.Components.ViewModels;
using ObvaVex;

namespace Rendarel.Services.Atvise
{
    public class NavigateToService : BaseNavigateToService
    {
        protected override INavigableViewModel CreateRequestedViewModel(NavigateToRequest navigateToRequest)
        {
            BaseMobileNavigableViewModel vm = null;
            switch (navigateToRequest.page)
            {
                case "info":
                    var infoVM = IoC.Instance.Resolve<InfoViewModel>();
                    // The info page is switched to its device page before being returned.
                    infoVM.OnChangePage(infoVM.DevicePageIndex);
                    infoVM.ShowInChildPage = true;
                    vm = infoVM;
                    break;
                case "documents":
                    vm = IoC.Instance.Resolve<ManualsListViewModel>();
                    vm.ShowInChildPage = true;
                    break;
                case "configuration":
                    vm = IoC.Instance.Resolve<ConfigurationsListViewModel>();
                    vm.ShowInChildPage = true;
                    break;
                case "dateTime":
                    vm = IoC.Instance.Resolve<SetTimeViewModel>();
                    vm.ShowInChildPage = true;
                    break;
                case "nfcWrite":
                    // Read and write share the popup view model and differ only in title and
                    // NfcRequest.
                    var nfcsWriteVM = IoC.Instance.Resolve<NfcPopupViewModel>();
                    nfcsWriteVM.Title = ApplicaStrings.ApproachNFCToWrite;
                    nfcsWriteVM.NfcRequest = NfcRequest.Write;
                    vm = nfcsWriteVM;
                    break;
                case "nfcRead":
                    var nfcsReadVM = IoC.Instance.Resolve<NfcPopupViewModel>();
                    nfcsReadVM.Title = ApplicaStrings.ApproachNFCToRead;
                    nfcsReadVM.NfcRequest = NfcRequest.Read;
                    vm = nfcsReadVM;
                    break;
                case "changesList":
                    vm = MasterPageViewModel.GetWriteParametersViewModel();
                    vm.ShowInChildPage = true;
                    break;
                case "paramsList":
                    // Each optional request field narrows the list. Where a field fixes the
                    // filtering, the matching filter control is hidden so the user cannot change
                    // it.
                    VariableListViewModel variableListViewModel = MasterPageViewModel.ParametersListViewModelFactory();
                    variableListViewModel.ShowInChildPage = true;
                    if(string.IsNullOrWhiteSpace(navigateToRequest.tags) == false)
                    {
                        // Tags are ';'-separated and matched exactly and case-sensitively against
                        // filter names. Every available filter is set, so "pumps;valves" enables
                        // those two and disables all others.
                        string[] tags = navigateToRequest.tags.Split(';');
                        foreach(var tagFilter in variableListViewModel.MobileWorkspace.AvailableTags)
                        {
                            tagFilter.Enabled=Array.Exists(tags, element => element == tagFilter.Name) ? true : false;
                        }
                        variableListViewModel.ShowFilterButton = false;
                    }
                    if(string.IsNullOrWhiteSpace(navigateToRequest.search) == false)
                    {
                        variableListViewModel.MobileWorkspace.SearchText = navigateToRequest.search;
                        variableListViewModel.ShowFilterButton = false;
                        variableListViewModel.ShowFilterText = false;
                    }
                    // A missing array and an empty one are treated alike; only a non-empty list
                    // replaces OrderedParamFilter.
                    if (navigateToRequest.paramList?.Length>0)
                    {
                        variableListViewModel.OrderedParamFilter = navigateToRequest.paramList;
                        variableListViewModel.ShowFilterButton = false;
                    }
                    if (string.IsNullOrWhiteSpace(navigateToRequest.title) == false)
                    {
                        variableListViewModel.PageTitle = navigateToRequest.title;
                    }
                    vm = variableListViewModel;
                    break;
                case "home":
                    DynamicUIViewModel dynamicUIViewModel = MasterPageViewModel.DynamicUIViewModelFactory();
                    dynamicUIViewModel.ShowInChildPage = false;
                    vm = dynamicUIViewModel;
                    break;
                case "setDevName":
                    vm = IoC.Instance.Resolve<SetDeviceNameViewModel>();
                    vm.ShowInChildPage = true;
                    break;
                case "setDevPass":
                    vm = IoC.Instance.Resolve<SetBlePasswordViewModel>();
                    vm.ShowInChildPage = true;
                    break;
                case "updateFW":
                    vm = IoC.Instance.Resolve<UploadFirmwareViewModel>();
                    vm.ShowInChildPage = true;
                    break;
                case "cloneParams":
                    vm = IoC.Instance.Resolve<CloneViewModel>();
                    vm.ShowInChildPage = true;
                    break;
                // Unknown pages leave vm null, and null is what the method returns.
                default:
                    break;
            }
            return vm;
        }
    }
}
