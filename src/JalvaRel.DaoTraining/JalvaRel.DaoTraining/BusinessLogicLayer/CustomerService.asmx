<%@ WebService Language="C#" CodeBehind="CustomerService.asmx.cs" Class="JalvaRel.DaoTraining.BusinessLogicLayer.CustomerService" %>
