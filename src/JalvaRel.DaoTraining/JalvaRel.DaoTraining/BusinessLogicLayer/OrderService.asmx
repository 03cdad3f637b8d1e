<%@ WebService Language="C#" CodeBehind="OrderService.asmx.cs" Class="JalvaRel.DaoTraining.BusinessLogicLayer.OrderService" %>
