/*
 * Builds the terminal module's dependency registrations: four groups keyed by ModuleSegments, each
 * mapping an interface or closed generic type to the concrete type that serves it. The whole table
 * is created inside the constructor call and handed to the InitService base, so Init holds no
 * logic of its own. Many input DTOs get matching IRules and IValidations entries next to their
 * request handler, while the Multisite group maps web-request inputs onto one generic interactor
 * per output DTO. Some interfaces appear in more than one group with the same implementation.
 */
using System.Collections.Generic;
using Bralavia.Business.Common.Adapters.Services;
using Bralavia.Business.Common.Adapters.Presenters;
using Bralavia.Business.Common.Adapters.Repositories;
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Business.Common.UseCases.Interactors;
using Bralavia.Business.Common.UseCases.Validators;
using Bralavia.Business.Terminal.Adapters.Controllers;
using Bralavia.Business.Terminal.Adapters.Controllers.MultiSite;
using Bralavia.Business.Terminal.Adapters.Repositories;
using Bralavia.Business.Terminal.Adapters.Services;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Adapters.MoveToCore;
using Bralavia.Business.Terminal.UseCases.Interactors;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;

using Bralavia.Core.Adapters.Entities;
using Bralavia.Core.Adapters.Enums;
using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Core.Infrastructure.Services;

using TerminalInterfaces = Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Common.Interfaces;
using Bralavia.Business.Common.Interfaces.Dtos;
using Bralavia.Core.UseCases.Interfaces;

using Bralavia.Core.Interfaces.Filters;

namespace Bralavia.Business.Terminals
{
    /// <summary>
    /// Deriving from InitService lets this module supply its table through the base constructor;
    /// nothing else is declared.
    /// </summary>
    public class Init : InitService
    {
        /// <summary>
        /// Each group is a Dictionary filled by a collection initializer, so a second entry with
        /// the same key type inside one group throws ArgumentException as soon as Init is
        /// constructed. The same key in two different groups is allowed, as with
        /// IGeneralParamServices and ITerminalRepository in UseCases and Multisite. Keys are exact
        /// closed types, so each of the eight output types served by MultiSiteWebRequestInteractor
        /// needs its own line. In Multisite, ICommonServices maps to the base CommonServices, while
        /// TerminalCommonServices is registered only under ITerminalCommonServices in UseCases.
        /// </summary>
        public Init(): base(new Dictionary<ModuleSegments, IDependencies>{
            { ModuleSegments.UseCases, new Dependencies(new Dictionary<System.Type, System.Type>
                                                        {
                                                            {typeof(IGeneralParamServices), typeof(GeneralParamServices)},
                                                            {typeof(TerminalInterfaces.ITerminalRepository), typeof(TerminalRepository)},
                                                            {typeof(TerminalInterfaces.ITerminalCommonServices), typeof(TerminalCommonServices)},
                                                            {typeof(TerminalInterfaces.ITransactionWrapper), typeof(TransactionWrapper)},
                                                            {typeof(IRules<TerminalByIdFilter>), typeof(GetTerminalByIdRules)},
                                                            {typeof(IRules<InsertTerminalInDto>), typeof(InsertTerminalRules)},
                                                            {typeof(IRules<UpdateRequestExternalIdTerminalInDto>), typeof(UpdateTerminalRules)},
                                                            {typeof(IRules<UpdateExternalRequestIdTerminalInDto>), typeof(UpdateExternalRequestIdTerminalRules)},
                                                            {typeof(IRules<AssignTerminalFromPendingInDto>), typeof(AssignTerminalFromPendingRules)},
                                                            {typeof(IRules<string>), typeof(GetTerminalPendingRules)},
                                                            {typeof(IValidations<InsertTerminalInDto>), typeof(InsertTerminalValidations)},
                                                            {typeof(IValidations<UpdateRequestExternalIdTerminalInDto>), typeof(UpdateTerminalValidations)},
                                                            {typeof(IValidations<UpdateExternalRequestIdTerminalInDto>), typeof(UpdateExternalRequestIdTerminalValidations)},
                                                            {typeof(IValidations<TerminalByIdFilter>), typeof(GetTerminalByIdValidations)},
                                                            {typeof(IValidations<AssignTerminalFromPendingInDto>), typeof(AssignTerminalFromPendingValidations)},
                                                            {typeof(IValidations<string>), typeof(GetTerminalPendingValidations)},
                                                            {typeof(IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalOutDto>), typeof(GetTerminalByIdInteractor)},
                                                            {typeof(IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalListOutDto>), typeof(GetTerminalListInteractor)},
                                                            {typeof(IInteractorRequestHandler<InsertTerminalInDto, InsertTerminalOutDto>), typeof(InsertTerminalInteractor)},
                                                            {typeof(IInteractorRequestHandler<UpdateRequestExternalIdTerminalInDto, UpdateTerminalOutDto>), typeof(UpdateTerminalInteractor)},
                                                            {typeof(IInteractorRequestHandler<UpdateExternalRequestIdTerminalInDto, UpdateExternalRequestIdTerminalOutDto>), typeof(UpdateExternalRequestIdTerminalInteractor)},
                                                            {typeof(IRules<ChangeTerminalInDto>), typeof(ChangeTerminalRules)},
                                                            {typeof(IValidations<ChangeTerminalInDto>), typeof(ChangeTerminalValidations)},
                                                            {typeof(IInteractorRequestHandler<ChangeTerminalInDto, ChangeTerminalOutDto>), typeof(ChangeTerminalInteractor)},
                                                            {typeof(IInteractorRequestHandler<CurrentPlaySessionInDto, CurrentPlaySessionOutDto>), typeof(CurrentPlaySessionInteractor)},
                                                        })},
            { ModuleSegments.Common, new Dependencies(new Dictionary<System.Type, System.Type>
                                                        {
                                                            {typeof(TerminalInterfaces.ITerminalPendingRepository), typeof(TerminalPendingRepository)},
                                                            {typeof(ITerminalUIController), typeof(TerminalUIController)},
                                                            {typeof(IInteractorRequestHandler<AssignTerminalFromPendingInDto, bool>), typeof(AssignTerminalFromPendingInteractor)},
                                                            {typeof(IInteractorRequestHandler<ICriteria<IFilter, IOption>, IEnumerable<GetTerminalPendingOutDto>>), typeof(GetTerminalPendingListInteractor)},
                                                            {typeof(IInteractorRequestHandler<string, GetTerminalPendingOutDto>), typeof(GetTerminalPendingBySerialNumberInteractor)},
                                                            {typeof(IDataTablePresenter<GetTerminalOutDto>), typeof(DatatablePresenter<GetTerminalOutDto>)},
                                                        })},
            { ModuleSegments.Controllers, new Dependencies(new Dictionary<System.Type, System.Type>
                                                        {
                                                            {typeof(ITerminalController), typeof(TerminalController)},
                                                            {typeof(ITerminalPublicAPIController), typeof(TerminalPublicAPIController)},
                                                            {typeof(TerminalInterfaces.IPlaySessionRepository), typeof(PlaySessionRepository)},
                                                            {typeof(IRules<ReserveTerminalInDto>), typeof(ReserveTerminalRules)},
                                                            {typeof(IValidations<ReserveTerminalInDto>), typeof(ReserveTerminalValidations)},
                                                            {typeof(IRules<GetTerminalByIdInDto>), typeof(PublicGetTerminalByIdRules)},
                                                            {typeof(IValidations<GetTerminalByIdInDto>), typeof(PublicGetTerminalByIdValidations)},
                                                            {typeof(IInteractorRequestHandler<ReserveTerminalInDto, ReserveTerminalOutDto>), typeof(ReserveTerminalInteractor)},
                                                            {typeof(IInteractorRequestHandler<GetCurrentPlaySessionInDto, GetCurrentPlaySessionOutDto>), typeof(GetCurrentPlaySessionInteractor)},
                                                            {typeof(IInteractorRequestHandler<GetTerminalByIdInDto, GetTerminalByIdOutDto>), typeof(PublicGetTerminalByIdInteractor)}
                                                        })},
            { ModuleSegments.Multisite, new Dependencies(new Dictionary<System.Type, System.Type>
                                                        {
                                                            { typeof(ICommonServices), typeof(CommonServices)},
                                                            { typeof(IWebRequestValidator), typeof(WebRequestValidator)},
                                                            { typeof(ISiteRepository), typeof(SiteRepository)},
                                                            { typeof(IGeneralParamServices), typeof(GeneralParamServices)},
                                                            { typeof(TerminalInterfaces.ITerminalRepository), typeof(TerminalRepository)},

                                                            { typeof(IInteractorRequestHandler<WebRequestInDto,GetTerminalOutDto>), typeof(MultiSiteWebRequestInteractor<GetTerminalOutDto>) },
                                                            { typeof(IInteractorRequestHandler<WebRequestInDto,GetTerminalListOutDto>), typeof(MultiSiteWebRequestInteractor<GetTerminalListOutDto>) },
                                                            { typeof(IInteractorRequestHandler<WebRequestInDto,InsertTerminalOutDto >), typeof(MultiSiteWebRequestInteractor<InsertTerminalOutDto>) },
                                                            { typeof(IInteractorRequestHandler<WebRequestInDto, UpdateTerminalOutDto>), typeof(MultiSiteWebRequestInteractor<UpdateTerminalOutDto>) },
                                                            { typeof(IInteractorRequestHandler<WebRequestInDto, UpdateExternalRequestIdTerminalOutDto >), typeof(MultiSiteWebRequestInteractor<UpdateExternalRequestIdTerminalOutDto>) },
                                                            { typeof(IInteractorRequestHandler<WebRequestInDto, ChangeTerminalOutDto>), typeof(MultiSiteWebRequestInteractor<ChangeTerminalOutDto>) },
                                                            { typeof(IInteractorRequestHandler<WebRequestInDto, GetTerminalPendingOutDto>), typeof(MultiSiteWebRequestInteractor<GetTerminalPendingOutDto>) },
                                                            { typeof(IInteractorRequestHandler<WebRequestInDto, IEnumerable<GetTerminalPendingOutDto>>), typeof(MultiSiteWebRequestInteractor<IEnumerable<GetTerminalPendingOutDto>>) },

                                                            {typeof(IMultiSiteTerminalAPIController), typeof(MultiSiteTerminalAPIController)},
                                                            {typeof(IMultiSiteTerminalUIController), typeof(MultiSiteTerminalPendingController)}
                                                        })},
        })
        {
        }
    }
}
