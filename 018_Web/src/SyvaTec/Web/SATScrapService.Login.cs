/*
 * Logs into the SAT web portal through a shared Playwright page by uploading the configured
 * certificate and key and submitting the password, and reports progress on the download request as
 * it goes. The page counts as logged in whenever its URL equals the configured base URL
 * (case-insensitive). The method checks that URL before the loop, at the start of each pass and
 * after each submit. Each pass reads which controls are visible and then either fills the FIEL
 * login form, reloads, or only logs. The method returns false once logged in and true when the
 * request should go back to the queue.
 */
using System;
using System.Linq.Expressions;
using System.Web;
using System.Xml.Serialization;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Microsoft.Playwright;
using IxreNex.Schemas;
using DownloadOrchestrator = IxreNex.Schemas.DownloadOrchestrator;
namespace SyvaTec.Web
{
    public partial class SATScrapService
    {
        /// <summary>
        /// Returns false when the page reached the base URL and true when login did not succeed;
        /// status text on the request is updated through RaiseScrappProgress at each stage.
        /// </summary>
        public async Task<bool> LoginPlaywrigth(DownloadOrchestrator.DownloadRequest request)
        {
            // Certificate and key come from configuration and are passed as they are to
            // SetInputFilesAsync on the file inputs further down.
            var Cer = _playwrightConfig.LoginData.Cer;
            var Key = _playwrightConfig.LoginData.Key;
            // Doubles as the return value: it starts true and is set to false only on the success
            // returns, so any path that leaves the loop without logging in returns true.
            bool _ReIntentar = true;
            // Counts loop passes; the loop test allows values up to 5 before incrementing, so
            // there are at most six passes, numbered 1 to 6.
            int _NumeroReintento = 0;
            try
            {
                request.Estatus = "Validando FIEL";
                await RaiseScrappProgress(request);
                // A page still on about:blank has never been navigated, so it is sent to the base
                // URL first; an already loaded page skips this.
                if (page.Url == "about:blank")
                {
                    await page.GotoAsync(_playwrightConfig.UrlBase);
                    // Reloads right after navigating, with a 40 s limit, and then waits up to 20 s
                    // for network idle; a timeout here is not caught inside the loop and falls to
                    // the outer handlers.
                    await page.ReloadAsync(
                        new PageReloadOptions
                        {
                            Timeout = 40000
                        }
                    ); // Asegura que se complete la navegación inicial
                    await page.WaitForLoadStateAsync(
                          LoadState.NetworkIdle,
                          new PageWaitForLoadStateOptions { Timeout = 20000 }
                      );
                }
                // If the navigation already landed on the base URL, the session is treated as
                // logged in and no form is touched.
                if (page.Url.Equals(_playwrightConfig.UrlBase, StringComparison.OrdinalIgnoreCase) == true)
                {
                    NotificarConexionExitosa(request);
                    return _ReIntentar = false;
                }

                while (_NumeroReintento <= 4 + 1 && _ReIntentar != false)
                {
                    _NumeroReintento += 1;
                    try
                    {
                        // Repeats the success check because a reload or submit in the previous
                        // pass may have left the page on the base URL.
                        if (page.Url.Equals(_playwrightConfig.UrlBase, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            NotificarConexionExitosa(request);
                            return _ReIntentar = false;
                        }
                        bool estaDeshabilitado = await page.Locator("[title='Facturas Emitidas']").IsVisibleAsync();
                        bool estaDeshabilitadoFIELButton = await page.Locator("#buttonFiel").IsVisibleAsync();
                        // When either control is visible, both are read again, since visibility
                        // checks do not wait and the page may still be changing.
                        if (estaDeshabilitado || estaDeshabilitadoFIELButton == true)
                        {
                            estaDeshabilitado = await page.Locator("[title='Facturas Emitidas']").IsVisibleAsync();
                            estaDeshabilitadoFIELButton = await page.Locator("#buttonFiel").IsVisibleAsync();
                            // The invoices link showing while the FIEL button is hidden leads to a
                            // reload and a network-idle wait, after which both flags are read once
                            // more.
                            if (estaDeshabilitado == true && estaDeshabilitadoFIELButton == false)
                            {
                                await page.ReloadAsync(
                                    new PageReloadOptions
                                    {
                                        Timeout = 40000
                                    }
                                ); // Asegura que se complete la navegación inicial
                                await page.WaitForLoadStateAsync(
                                     LoadState.NetworkIdle,
                                     new PageWaitForLoadStateOptions { Timeout = 20000 }
                                 );
                            }
                            estaDeshabilitado = await page.Locator("[title='Facturas Emitidas']").IsVisibleAsync();
                            estaDeshabilitadoFIELButton = await page.Locator("#buttonFiel").IsVisibleAsync();
                        }
                        if (estaDeshabilitado || estaDeshabilitadoFIELButton)
                        {
                            // With the invoices link visible, success is decided only by the URL;
                            // if it differs, the pass continues to the FIEL branch or ends.
                            if (estaDeshabilitado == true)
                            {
                                if (page.Url.Equals(_playwrightConfig.UrlBase, StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    NotificarConexionExitosa(request);
                                    return _ReIntentar = false;
                                }
                            }
                            if (estaDeshabilitadoFIELButton == true) //hacer click en este boton para activar la carga de e FIEL y RFC automaticamente
                            {
                                // Pauses 2 s before clicking, then waits up to 18 s for the
                                // password field; if it never appears, the TimeoutException goes
                                // to the per-pass catch and the next pass starts.
                                await Task.Delay(2000);
                                await page.Locator("#buttonFiel").ClickAsync();

                                await page.Locator("#contrasena").WaitForAsync(new LocatorWaitForOptions
                                {
                                    Timeout = 18000
                                });

                                // A failed certificate or key upload is logged and swallowed, so
                                // the flow goes on to the RFC wait, which then decides whether the
                                // pass fails.
                                try
                                {
                                    var element = page.Locator("#fileCertificate");
                                    await element.SetInputFilesAsync(Cer);
                                    await Task.Delay(2000);
                                    element = null;
                                }
                                catch (Exception ex)
                                {
                                    SyvaTec.Utils.ExceptionManager.ManageException(ex, "FileCertificate " + ex.Message, "");
                                }
                                try
                                {
                                    var element = page.Locator("#filePrivateKey");
                                    await element.SetInputFilesAsync(Key);
                                    await Task.Delay(2000);
                                    element = null;
                                }
                                catch (Exception ex)
                                {
                                    SyvaTec.Utils.ExceptionManager.ManageException(ex, "filePrivateKey " + ex.Message, "");
                                }
                                try
                                {
                                    // Polls the RFC field, which the page fills after the files
                                    // load, until it holds non-blank text.
                                    var element = page.Locator("#rfc");
                                    int timeoutMs = 10000;
                                    int intervaloMs = 500;
                                    int waitedMs = 0;        // tiempo transcurrido
                                    string rfcValue = "";

                                    // Only the delays count toward the limit: 10000 / 500 gives at
                                    // most 20 polls, so the real wait is about 10 s plus the time
                                    // each read takes.
                                    while (waitedMs < timeoutMs)
                                    {
                                        rfcValue = await element.InputValueAsync();
                                        if (!string.IsNullOrWhiteSpace(rfcValue))
                                        {
                                            // Once the RFC appears, waits another second before
                                            // leaving the poll so the form can settle.
                                            await Task.Delay(1000);
                                            break;
                                        }

                                        await Task.Delay(intervaloMs);
                                        waitedMs += intervaloMs;
                                    }

                                    // Validación final
                                    if (string.IsNullOrWhiteSpace(rfcValue))
                                        throw new TimeoutException("El RFC no se llenó dentro del tiempo esperado.");

                                    Console.WriteLine($"RFC cargado: {rfcValue}");
                                    rfcValue = null;
                                    element = null;
                                }
                                catch (Exception ex)
                                {
                                    // Unlike the upload failures, this error is rethrown, ending
                                    // the pass in the per-pass catch without submitting the
                                    // password.
                                    SyvaTec.Utils.ExceptionManager.ManageException(ex, "Error esperando que se llene el RFC.", "");
                                    throw;
                                }
                                // Rellena el campo correspondiente.
                                var elment = page.Locator("#privateKeyPassword");
                                // After filling the password, waits 3 s, then up to 10 s for the
                                // submit button, clicks it and waits up to 20 s for network idle.
                                await elment.FillAsync(_playwrightConfig.LoginData.Password);
                                await Task.Delay(3000);
                                // Espera hasta que el periférico sea visible.
                                var elementClich = page.Locator("#submit");
                                await elementClich.WaitForAsync(
                                    new LocatorWaitForOptions
                                    {
                                        Timeout = 10000 // 10 segundos
                                    });
                                await elementClich.ClickAsync();
                                await page.WaitForLoadStateAsync(
                                                LoadState.NetworkIdle,
                                                new PageWaitForLoadStateOptions { Timeout = 20000 }
                                            );

                                // Reaching the base URL after submit is the normal success path.
                                if (page.Url.Equals(_playwrightConfig.UrlBase, StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    NotificarConexionExitosa(request);
                                    return _ReIntentar = false;
                                }
                                var divLocator = page.Locator("#divError");
                                // IsVisibleAsync reads the current state without waiting, so an
                                // error box drawn later is missed and the pass just ends, leaving
                                // the next pass to inspect the page again.
                                bool isVisible = await divLocator.IsVisibleAsync();

                                if (isVisible == true)
                                {
                                    try
                                    {
                                        await divLocator.WaitForAsync(new LocatorWaitForOptions
                                        {
                                            Timeout = 20000 // (ajusta el valor en milisegundos según sea necesario, por ejemplo, 20000 ms = 20 segundos)
                                        });
                                        var textLocator1 = await divLocator.TextContentAsync();
                                        // Stores the portal's error text with the pass number,
                                        // stamps the error time in UTC and sets the next attempt
                                        // one hour later, e.g. an error at 10:00 UTC gives 11:00
                                        // UTC.
                                        request.Error = textLocator1 + $" Reintento # {_NumeroReintento}";
                                        request.FechaError = DateTime.UtcNow;
                                        request.ReintenarDespuesde = DateTime.UtcNow.AddHours(1);
                                        await RaiseScrappProgress(request);
                                        SyvaTec.Utils.ExceptionManager.ManageException(null, "divError: " + request.Error, "");
                                        await Task.Delay(1500);
                                        // Goes back to the base URL and reloads so the next pass
                                        // starts from a fresh page; _ReIntentar stays true, so the
                                        // loop keeps going.
                                        await page.GotoAsync(_playwrightConfig.UrlBase);
                                        await page.ReloadAsync(
                                            new PageReloadOptions
                                            {
                                                Timeout = 40000
                                            }
                                        ); // Asegura que se complete la navegación inicial
                                        await page.WaitForLoadStateAsync(
                                             LoadState.NetworkIdle,
                                             new PageWaitForLoadStateOptions { Timeout = 20000 }
                                         );
                                        textLocator1 = null;
                                    }
                                    catch (Exception ex)
                                    {
                                        SyvaTec.Utils.ExceptionManager.ManageException(ex, "LoginPlaywrigth-DivLocator El div de error no es visible después del tiempo de espera.", "");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Neither control visible: on passes 1 and 2 the page is reloaded and
                            // waited on for the Load state; from pass 3 on, the pass only logs and
                            // the loop moves straight to the next pass.
                            if (_NumeroReintento < 3)
                            {
                                await Task.Delay(1800);
                                // The displayed attempt limit is fixed at 3 here, separate from
                                // the loop bound.
                                request.Estatus = string.Format("Intento {0} de {1} para conectar ", _NumeroReintento, 3);
                                await RaiseScrappProgress(request);
                                await page.ReloadAsync(
                                       new PageReloadOptions
                                       {
                                           Timeout = 30000 // 30,000 ms = 30 seconds timeout
                                       }
                                   ); // Asegura que se complete la navegación inicial
                                await page.WaitForLoadStateAsync(
                                        LoadState.Load,
                                        new PageWaitForLoadStateOptions { Timeout = 20000 }
                                    );
                            }
                            else
                            {
                                SyvaTec.Utils.ExceptionManager.ManageException(null, "No se pudieron cargar los elementos necesarios, alcanzado el máximo de reintentos.", "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception inside a pass ends up here, is logged and lets the loop
                        // continue while passes remain; the status shows a fixed limit of 4.
                        request.Estatus = $"Intento {_NumeroReintento} de {4} para conectar ";
                        await RaiseScrappProgress(request);
                        await Task.Delay(900);

                        // Only passes 5 and 6 log the maximum-attempts message; earlier ones log
                        // the exception message.
                        if (_NumeroReintento > 4)
                        {
                            SyvaTec.Utils.ExceptionManager.ManageException(ex, $"Se alcanzó el número máximo de intentos.La página no se pudo cargar.", "");
                        }
                        else
                        {
                            SyvaTec.Utils.ExceptionManager.ManageException(ex, $"LoginPlaywrigth-while: {ex.Message}", "");
                        }
                    }
                }
            }
            catch (PlaywrightException ex)
            {
                // Reached by Playwright failures outside the loop, such as the first navigation,
                // reload or load-state wait; no pass is tried after that.
                request.Estatus = "Error en la carga del sitio del SAT.";
                await RaiseScrappProgress(request);
                SyvaTec.Utils.ExceptionManager.ManageException(ex, "PlaywrightException en la automatización.", "");
            }
            catch (Exception ex)
            {
                request.Estatus = "No es posible acceder al sitio del SAT en este momento.";
                await RaiseScrappProgress(request);
                SyvaTec.Utils.ExceptionManager.ManageException(ex, "Error general en Playwright: " + ex.Message, "");
            }

            // Any exit without logging in marks the request as queued before returning true.
            if (_ReIntentar == true)
            {
                request.Estatus = "Pendiente (en cola)";
                await RaiseScrappProgress(request);
            }
            return _ReIntentar;
        }
    }
}
