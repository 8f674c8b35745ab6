<SpecDriven spec="CS150" />
