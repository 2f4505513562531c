// Stand-in for the classroom REST service (api/organizations, api/sessions) and for the instructor's
// web pages, which drive a virtual class; here a few plain REST calls under control/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using SharedAppWeb.DTOs;

namespace ClassroomServer
{
    static class Endpoints
    {
        /// <summary>
        /// What the app calls: GET {backend}organizations and POST {backend}sessions, where the
        /// backend URL ends in api/.
        /// </summary>
        public static void MapApi(IEndpointRouteBuilder app, List<OrganizationDTO> organizations)
        {
            app.MapGet("/api/organizations", () => Results.Json(organizations));

            app.MapPost("/api/sessions", async (HttpRequest request, SessionStore store, ILogger<SessionStore> log) =>
            {
                string json;
                using (var reader = new StreamReader(request.Body))
                {
                    json = await reader.ReadToEndAsync();
                }

                SessionDTO session;
                try
                {
                    session = SessionStore.Parse(json);
                }
                catch (JsonException ex)
                {
                    return Results.BadRequest(ex.Message);
                }

                store.Add(session.SessionId, json);
                log.LogInformation("Session {SessionId} stored: {Learners} learners, organisation {Organization}, site {Site}",
                    session.SessionId, session.NumberOfLearners, session.OrganizationId, session.SiteId);
                return Results.Created($"/api/sessions/{session.SessionId}", null);
            });

            // Read-back for checking what the app uploaded.
            app.MapGet("/api/sessions", (SessionStore store) => Results.Text(store.AllAsJson(), "application/json"));

            app.MapGet("/api/sessions/{sessionId:guid}", (Guid sessionId, SessionStore store) =>
            {
                var json = store.GetAsJson(sessionId);
                return json == null ? Results.NotFound() : Results.Text(json, "application/json");
            });
        }

        /// <summary>
        /// The instructor's side of a virtual class.
        /// </summary>
        public static void MapControl(IEndpointRouteBuilder app)
        {
            app.MapPost("/control/classes", (Classrooms classrooms, ILogger<Classrooms> log) =>
            {
                var created = classrooms.Create();
                log.LogInformation("Class {Code} created", created.ClassroomId);
                return Results.Created($"/control/classes/{created.ClassroomId}", created);
            });

            app.MapGet("/control/classes", (Classrooms classrooms) => Results.Json(classrooms.All()));

            app.MapGet("/control/classes/{code}", (string code, Classrooms classrooms) =>
            {
                var view = classrooms.Get(code);
                return view == null ? Results.NotFound() : Results.Json(view);
            });

            app.MapGet("/control/classes/{code}/learners", (string code, Classrooms classrooms) =>
            {
                var view = classrooms.Get(code);
                return view == null ? Results.NotFound() : Results.Json(view.Learners);
            });

            app.MapPost("/control/classes/{code}/start", (string code, int? sessionType, Classrooms classrooms, IHubContext<ClassroomHub> hub, ILogger<Classrooms> log) =>
                Command(code, classrooms.StartSession(code, sessionType ?? 0), classrooms, log, "session started",
                    () => BroadcastStatus(code, classrooms, hub)));

            app.MapPost("/control/classes/{code}/stop", (string code, Classrooms classrooms, IHubContext<ClassroomHub> hub, ILogger<Classrooms> log) =>
                Command(code, classrooms.StopSession(code), classrooms, log, "session stopped",
                    () => BroadcastStatus(code, classrooms, hub)));

            app.MapPost("/control/classes/{code}/end", (string code, Classrooms classrooms, IHubContext<ClassroomHub> hub, ILogger<Classrooms> log) =>
                Command(code, classrooms.End(code), classrooms, log, "class ended",
                    () => hub.Clients.Group(code).SendAsync("ClassEnded")));
        }

        static async Task<IResult> Command(string code, CommandOutcome outcome, Classrooms classrooms, ILogger log, string what, Func<Task> tell)
        {
            switch (outcome)
            {
                case CommandOutcome.UnknownClass:
                    return Results.NotFound($"No class with code {code}");
                case CommandOutcome.ClassEnded:
                    return Results.Conflict($"Class {code} has ended");
                case CommandOutcome.NoSessionRunning:
                    return Results.Conflict($"No session is running in class {code}");
            }

            await tell();
            var view = classrooms.Get(code);
            log.LogInformation("Class {Code}: {What} (status {Status}, session type {SessionType})", code, what, view.StatusName, view.SessionType);
            return Results.Json(view);
        }

        static Task BroadcastStatus(string code, Classrooms classrooms, IHubContext<ClassroomHub> hub)
        {
            var broadcast = classrooms.Broadcast(code);
            return broadcast == null
                ? Task.CompletedTask
                : hub.Clients.Group(code).SendAsync("ClassStatusBroadcast", broadcast.Value.Status, broadcast.Value.SessionType, broadcast.Value.Tick);
        }
    }
}
